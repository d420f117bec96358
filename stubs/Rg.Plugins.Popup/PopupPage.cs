// Stands in for Rg.Plugins.Popup: PopupPage (a ContentPage shown above the app's pages) and its animation settings.
// Nothing is drawn; the animation values are kept as set.
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    /// <summary>The platform start-up of the plugin (the Android head calls it).</summary>
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }
        public static void Init(object context = null) => IsInitialized = true;
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation { }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;
        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.SinOut;
        public Easing EasingOut { get; set; } = Easing.SinIn;
        public bool HasBackgroundAnimation { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage), null);
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public IPopupAnimation Animation { get => (IPopupAnimation)GetValue(AnimationProperty); set => SetValue(AnimationProperty, value); }
        /// <summary>
        /// The flag is only stored: with nothing drawn, no background tap ever happens, whereas in
        /// the plugin a tap on the background closes the page when this is true.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked { get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty); set => SetValue(CloseWhenBackgroundIsClickedProperty, value); }
    }
}
