// Stands in for Xamarin.Forms (no rendering): OnPlatform/On (Android's value), platform-specific configuration
// (inert attached values), Forms.Init and small helpers (SetBinding by path, FindByName<T>, Visual).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.PlatformConfiguration;

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Platforms))]
    public class OnPlatform<T>
    {
        public IList<On> Platforms { get; } = new List<On>();
        public T Default { get; set; }
        /// <summary>The value for Device.RuntimePlatform (Android here), else Default.</summary>
        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            foreach (var on in onPlatform.Platforms)
                if (on.Platform != null && on.Platform.Contains(Device.RuntimePlatform))
                    return on.Value is T t ? t : (T)Internals.TypeConversion.ConvertTo(on.Value, typeof(T));
            return onPlatform.Default;
        }
    }

    [ContentProperty(nameof(Value))]
    public sealed class On
    {
        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    public sealed class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => value?.Split(',').Select(s => s.Trim()).ToList();
    }

    public sealed class VisualTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only the text Material gives VisualMarker.Material, and any other name gives Default
        /// here, whereas Xamarin.Forms looks the name up among the IVisual types it can find.
        /// </summary>
        public override object ConvertFromInvariantString(string value)
            => value?.Trim() == "Material" ? VisualMarker.Material : VisualMarker.Default;
    }

    /// <summary>What the Android head's Forms.Init and LoadApplication do, minus the drawing.</summary>
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Only sets the flag: the Android Forms.Init of Xamarin.Forms takes the activity and a
        /// bundle and sets up the platform, and none of that happens here.
        /// </summary>
        public static void Init() { IsInitialized = true; }

        /// <summary>Starts <paramref name="application"/> as the platform does: OnStart, then its MainPage appears.</summary>
        public static void LoadApplication(Application application)
        {
            // A static method of Forms here that sends OnStart at once; in Xamarin.Forms,
            // LoadApplication belongs to the Android activity, and OnStart follows from the
            // activity's own start.
            Init();
            Application.Current = application ?? throw new ArgumentNullException(nameof(application));
            application.SendStart();
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    public interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
    }

    public partial class Page : IElementConfiguration<Page>
    {
        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, Page>(this);
    }

    sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element) { Element = element; }
        public TElement Element { get; }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public interface IConfigPlatform { }
    public interface IConfigElement<out T> where T : Element { T Element { get; } }
    public interface IPlatformElementConfiguration<out TPlatform, out TElement> : IConfigElement<TElement>
        where TPlatform : IConfigPlatform where TElement : Element { }

    public sealed class Android : IConfigPlatform { }
    public sealed class iOS : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsElement = Xamarin.Forms.TabbedPage;

    public enum ToolbarPlacement { Default, Top, Bottom }

    /// <summary>Android's tab-bar settings: kept as attached values, nothing is drawn.</summary>
    public static class TabbedPage
    {
        public static readonly BindableProperty ToolbarPlacementProperty = BindableProperty.CreateAttached("ToolbarPlacement", typeof(ToolbarPlacement), typeof(FormsElement), ToolbarPlacement.Top);
        public static readonly BindableProperty BarItemColorProperty = BindableProperty.CreateAttached("BarItemColor", typeof(Color), typeof(FormsElement), Color.Default);
        public static readonly BindableProperty BarSelectedItemColorProperty = BindableProperty.CreateAttached("BarSelectedItemColor", typeof(Color), typeof(FormsElement), Color.Default);
        public static readonly BindableProperty IsSwipePagingEnabledProperty = BindableProperty.CreateAttached("IsSwipePagingEnabled", typeof(bool), typeof(FormsElement), true);
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    using FormsPage = Xamarin.Forms.Page;
    using FormsTabbedPage = Xamarin.Forms.TabbedPage;

    public enum TranslucencyMode { Default, Translucent, Opaque }

    /// <summary>iOS page settings: kept as attached values (the app runs as Android).</summary>
    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.CreateAttached("UseSafeArea", typeof(bool), typeof(FormsPage), false);
        public static IPlatformElementConfiguration<iOS, FormsPage> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsPage> config, bool value)
        { config.Element.SetValue(UseSafeAreaProperty, value); return config; }
    }

    public static class TabbedPage
    {
        public static readonly BindableProperty TranslucencyModeProperty = BindableProperty.CreateAttached("TranslucencyMode", typeof(TranslucencyMode), typeof(FormsTabbedPage), TranslucencyMode.Default);
    }
}
