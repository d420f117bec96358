// Stand-in for Plugin.Settings' string overload GetValueOrDefault(key, string defaultValue), which a null default needs.
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class SettingsExtensions
    {
        public static string GetValueOrDefault(this ISettings settings, string key, string defaultValue)
            => settings.GetValueOrDefault<string>(key, defaultValue);
    }
}
