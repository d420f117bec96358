// Stand-in for Xamarin.Essentials VersionTracking: the installed app is the version AppInfo gives; the versions seen are kept in memory.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        private static readonly List<string> Seen = new List<string>();

        public static string CurrentVersion => AppInfo.VersionString;

        public static bool IsFirstLaunchEver { get; private set; } = true;

        public static void Track()
        {
            lock (Seen)
            {
                IsFirstLaunchEver = Seen.Count == 0;
                if (!Seen.Contains(CurrentVersion)) Seen.Add(CurrentVersion);
            }
        }
    }
}
