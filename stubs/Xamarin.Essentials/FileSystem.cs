// Stand-in for Xamarin.Essentials FileSystem: the app's folders live under the temporary directory.
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "RennoVik.App");

        public static string AppDataDirectory => Directory.CreateDirectory(Path.Combine(Root, "data")).FullName;

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Root, "cache")).FullName;
    }
}
