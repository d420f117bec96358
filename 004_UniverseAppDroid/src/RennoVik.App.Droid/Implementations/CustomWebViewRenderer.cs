/*
 * Android WebView renderer that keeps touch gestures for the web content. On every touch it asks
 * the parent not to intercept, so scrolling containers do not take swipes meant for the page.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RennoVik.App.Droid.Implementations
{
    internal class CustomWebViewRenderer : WebViewRenderer
    {
        public CustomWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
        }
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            Parent.RequestDisallowInterceptTouchEvent(true);

            return base.DispatchTouchEvent(e);
        }
    }
}
