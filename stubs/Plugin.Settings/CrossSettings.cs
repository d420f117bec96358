// Stand-in for Plugin.Settings (Xam.Plugins.Settings: CrossSettings.Current, ISettings): values are kept in memory.
using System.Collections.Concurrent;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);

        bool AddOrUpdateValue<T>(string key, T value);

        void Remove(string key);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>
        /// Values are kept only in memory and are lost on exit, unlike the plugin, which persists
        /// them in the platform's preferences.
        /// </summary>
        public static ISettings Current { get; } = new InMemorySettings();

        private class InMemorySettings : ISettings
        {
            private readonly ConcurrentDictionary<string, object> _values = new ConcurrentDictionary<string, object>();

            public T GetValueOrDefault<T>(string key, T defaultValue) =>
                _values.TryGetValue(key, out var value) && value is T stored ? stored : defaultValue;

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                _values[key] = value;
                return true;
            }

            public void Remove(string key) => _values.TryRemove(key, out _);
        }
    }
}
