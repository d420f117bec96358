// Stand-in for Xamarin.Essentials SecureStorage: values are kept in memory for the life of the process.
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();

        public static Task<string> GetAsync(string key) =>
            Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            Values[key] = value;
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => Values.TryRemove(key, out _);

        public static void RemoveAll() => Values.Clear();
    }
}
