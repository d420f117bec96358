// Stand-in for Xamarin.Essentials AppInfo: the Android package of the app, installed at version 2.3.0.
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => "com.rennovik.app.android";

        public static string VersionString => "2.3.0";
    }
}
