// Stand-in for Xamarin.Essentials AppInfo: the Android package of the app.
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => "com.rennovik.app.android";

        public static string VersionString => "1.0.0";
    }
}
