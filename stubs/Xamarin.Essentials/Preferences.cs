// Stand-in for Xamarin.Essentials Preferences: values are kept in memory for the life of the process.
using System.Collections.Concurrent;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly ConcurrentDictionary<string, object> Values = new ConcurrentDictionary<string, object>();

        public static int Get(string key, int defaultValue) =>
            Values.TryGetValue(key, out var value) && value is int stored ? stored : defaultValue;

        public static void Set(string key, int value) => Values[key] = value;
    }
}
