/*
 * Tabbed page renderer that behaves like the base AppCompat TabbedPageRenderer, only passing the
 * context to its constructor.
 */
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.BottomNavigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace RennoVik.App.Droid.Implementations
{
    public class ExtendedTabbedPageRenderer : TabbedPageRenderer
    {
        private BottomNavigationView bottomNavigationView;
        public ExtendedTabbedPageRenderer(Context context) : base(context)
        {
        }
    }
}
