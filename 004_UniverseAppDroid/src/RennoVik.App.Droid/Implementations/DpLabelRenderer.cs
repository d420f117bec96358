/*
 * Keeps label text sized in dp, not sp. The element font's scaled-pixel value is applied with Dip
 * units on attach and again after each property change.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RennoVik.App.Droid.Implementations
{
    public class DpLabelRenderer : LabelRenderer
    {
        public DpLabelRenderer(Context context) : base(context)
        {

        }

        protected void setFontSizeAgain()
        {
            var label = Control;
            var labelElement = Element;

            if (label != null && labelElement != null)
            {
                label.SetTextSize(ComplexUnitType.Dip, labelElement.Font.ToScaledPixel());
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            setFontSizeAgain();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Runs after every property change, not only after Font changes.
            setFontSizeAgain();
        }

    }
}
