// Stands in for FFImageLoading.Forms: CachedImage, an Image view with a loading state. Nothing is drawn or
// downloaded, so an image is never left loading.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage), null);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);
        static readonly BindablePropertyKey IsLoadingPropertyKey = BindableProperty.CreateReadOnly(nameof(IsLoading), typeof(bool), typeof(CachedImage), false);
        public static readonly BindableProperty IsLoadingProperty = IsLoadingPropertyKey.BindableProperty;

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        /// <summary>
        /// Always false here; FFImageLoading sets it while an image loads.
        /// </summary>
        public bool IsLoading => (bool)GetValue(IsLoadingProperty);
    }
}
