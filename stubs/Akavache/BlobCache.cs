// Stand-in for Akavache (BlobCache.LocalMachine, IBlobCache, GetOrFetchObject, GetAllKeys), on System.Reactive:
// an in-memory cache whose entries expire at the time they were given.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Akavache
{
    public interface IBlobCache
    {
        IObservable<IEnumerable<string>> GetAllKeys();

        IObservable<T> GetOrFetchObject<T>(string key, Func<Task<T>> fetchFunc, DateTimeOffset? absoluteExpiration = null);
    }

    public static class BlobCache
    {
        /// <summary>
        /// Here the cache lives only in memory and is lost on exit, whereas Akavache's LocalMachine
        /// persists to disk.
        /// </summary>
        public static IBlobCache LocalMachine { get; set; } = new InMemoryBlobCache();

        public static string ApplicationName { get; set; }

        /// <summary>
        /// Does nothing here; in Akavache it sets up the registrations the caches rely on.
        /// </summary>
        public static void EnsureInitialized() { }
    }

    public class InMemoryBlobCache : IBlobCache
    {
        private readonly ConcurrentDictionary<string, (object Value, DateTimeOffset? ExpiresAt)> _entries =
            new ConcurrentDictionary<string, (object, DateTimeOffset?)>();

        public IObservable<IEnumerable<string>> GetAllKeys() =>
            Observable.Return(_entries.Where(e => !IsExpired(e.Value.ExpiresAt)).Select(e => e.Key).ToList().AsEnumerable());

        public IObservable<T> GetOrFetchObject<T>(string key, Func<Task<T>> fetchFunc, DateTimeOffset? absoluteExpiration = null) =>
            Observable.FromAsync(async () =>
            {
                if (_entries.TryGetValue(key, out var entry) && !IsExpired(entry.ExpiresAt) && entry.Value is T cached)
                {
                    return cached;
                }
                var fetched = await fetchFunc();
                _entries[key] = (fetched, absoluteExpiration);
                return fetched;
            });

        private static bool IsExpired(DateTimeOffset? expiresAt) => expiresAt.HasValue && expiresAt.Value <= DateTimeOffset.Now;
    }
}
