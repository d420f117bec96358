/*
 * Registers and removes this device's push installation with the API through its own HttpClient.
 * After a successful PUT, the push channel and tags are kept in SecureStorage. That cache marks
 * the device as registered for DeregisterDeviceAsync and supplies the tags that
 * RefreshRegistrationAsync re-sends when the token changes.
 */
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Services.Notifications.Interfaces;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace RennoVik.App.Services.Notifications
{
    // Registra la instalación push de este dispositivo en la API (PUT/DELETE api/notifications/installations).
    public class NotificationRegistrationService : INotificationRegistrationService
    {
        private const string RequestUrl = "api/notifications/installations";
        private const string CachedDeviceTokenKey = "cached_device_token";
        private const string CachedTagsKey = "cached_tags";

        private readonly HttpClient _client;
        private IDeviceInstallationService _deviceInstallationService;

        public NotificationRegistrationService(ICurrentConfiguration currentConfiguration) : this(currentConfiguration.ApiUrl)
        {
        }

        public NotificationRegistrationService(string apiUrl)
        {
            // Without a trailing slash on ApiUrl, its last path segment is replaced when
            // RequestUrl is resolved: a base ending in /v1 loses v1, while one ending in /v1/
            // keeps it.
            _client = new HttpClient { BaseAddress = new Uri(apiUrl) };
        }

        private IDeviceInstallationService DeviceInstallationService =>
            _deviceInstallationService ??= ServiceContainer.Resolve<IDeviceInstallationService>();

        public bool IsTokenSetted()
        {
            return !string.IsNullOrWhiteSpace(DeviceInstallationService.Token);
        }

        public async Task RegisterDeviceAsync(params string[] tags)
        {
            var deviceInstallation = DeviceInstallationService.GetDeviceInstallation(tags);
            var response = await _client.PutAsync(RequestUrl, JsonContent.Create(deviceInstallation));
            // Throws on a non-success status before anything is cached, so the cache records only
            // registrations the API accepted.
            response.EnsureSuccessStatusCode();

            // PushChannel is cached here and later compared with Token in
            // RefreshRegistrationAsync, so both must carry the same value for a refresh to be
            // skipped.
            await SecureStorage.SetAsync(CachedDeviceTokenKey, deviceInstallation.PushChannel);
            await SecureStorage.SetAsync(CachedTagsKey, JsonSerializer.Serialize(tags));
        }

        public async Task DeregisterDeviceAsync()
        {
            if (await SecureStorage.GetAsync(CachedDeviceTokenKey) == null)
            {
                return;
            }

            var deviceId = DeviceInstallationService.GetDeviceId();
            // Escaping keeps characters such as / in the id from splitting the path: a/b is sent
            // as a%2Fb.
            var response = await _client.DeleteAsync($"{RequestUrl}/{Uri.EscapeDataString(deviceId)}");
            response.EnsureSuccessStatusCode();

            SecureStorage.Remove(CachedDeviceTokenKey);
            SecureStorage.Remove(CachedTagsKey);
        }

        public async Task RefreshRegistrationAsync()
        {
            var cachedToken = await SecureStorage.GetAsync(CachedDeviceTokenKey);
            var serializedTags = await SecureStorage.GetAsync(CachedTagsKey);
            var token = DeviceInstallationService.Token;

            // Re-registers only when the cached token, the tags and the current token all exist
            // and the token has changed. For example, cached t1, current t2 and tags ["x"] send a
            // new PUT with ["x"].
            if (string.IsNullOrWhiteSpace(cachedToken) || string.IsNullOrWhiteSpace(serializedTags) ||
                string.IsNullOrWhiteSpace(token) || cachedToken == token)
            {
                return;
            }

            await RegisterDeviceAsync(JsonSerializer.Deserialize<string[]>(serializedTags));
        }
    }
}
