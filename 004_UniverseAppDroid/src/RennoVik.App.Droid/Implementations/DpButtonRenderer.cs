/*
 * Makes Xamarin.Forms buttons size their text in dp. After attach, and whenever Font changes, the
 * font's scaled-pixel size is applied again with Dip units, so the system font scale does not
 * enlarge button text.
 */
using Android.Content;
using Android.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RennoVik.App.Droid.Implementations
{
    public class DpButtonRenderer : ButtonRenderer
    {
        public DpButtonRenderer(Context context) : base(context)
        {

        }

        protected void setFontSizeAgain()
        {
            var button = Control;
            var buttonElement = Element;

            // Either can be null during attach or teardown, and then nothing is set.
            if (button != null && buttonElement != null)
            {
                button.SetTextSize(ComplexUnitType.Dip, buttonElement.Font.ToScaledPixel());
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            setFontSizeAgain();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only font changes set the size again.
            if (e.PropertyName == Button.FontProperty.PropertyName)
            {
                setFontSizeAgain();
            }

        }

    }
}
