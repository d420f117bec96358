/*
 * Sets the search bar's text field to 14 dp, ignoring the element's font and the system font
 * scale. The size is set on attach and again after every property change.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RennoVik.App.Droid.Implementations
{
    public class DpSearchBarRenderer : SearchBarRenderer
    {
        public DpSearchBarRenderer(Context context) : base(context)
        {

        }

        protected void setFontSizeAgain()
        {
            var control = Control;

            // Search View
            int id = control.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
            // The inner EditText is found through the platform id android:id/search_src_text. If
            // the lookup gives no EditText, nothing changes.
            if (control.FindViewById(id) is EditText textView)
            {
                var textSize = 14;

                textView.SetTextSize(ComplexUnitType.Dip, textSize);
            }

        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            setFontSizeAgain();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            setFontSizeAgain();
        }

    }
}
