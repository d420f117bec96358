/*
 * Keeps the auth token, serialized as JSON, and an app device GUID in Xamarin.Essentials
 * SecureStorage; the setters block until the async write finishes.
 */
using RennoVik.App.Services.Interfaces;
using RennoVik.Core.Entities.DTOs;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace RennoVik.App.Services.Services
{
    public class SecureStorageService : ISecureStorageService
    {
        // AuthenticatedService lee la misma clave como TokenModel.
        private const string AuthTokenKey = "authToken";
        private const string AppDeviceGuidKey = "appDeviceGuid";

        public async Task<TokenDTO> GetAuthTokenAsync()
        {
            var strToken = await SecureStorage.GetAsync(AuthTokenKey);
            // A missing key gives null. Stored text that is not valid JSON makes Deserialize throw
            // JsonException.
            return strToken != null ? JsonSerializer.Deserialize<TokenDTO>(strToken) : null;
        }

        public void SetAuthToken(TokenDTO token)
        {
            // Wait blocks the calling thread until storage finishes and wraps any failure in an
            // AggregateException.
            SecureStorage.SetAsync(AuthTokenKey, JsonSerializer.Serialize(token)).Wait();
        }

        public bool RemoveAuthToken()
        {
            return SecureStorage.Remove(AuthTokenKey);
        }

        public async Task<string> GetAppDeviceGuidAsync()
        {
            return await SecureStorage.GetAsync(AppDeviceGuidKey);
        }

        public void SetAppDeviceGuid(string appDeviceGuid)
        {
            SecureStorage.SetAsync(AppDeviceGuidKey, appDeviceGuid).Wait();
        }

        public bool RemoveAllToken()
        {
            // Clears every key the app stored, including the notification cache keys, so a later
            // DeregisterDeviceAsync returns without calling the API; the result is always true.
            SecureStorage.RemoveAll();
            return true;
        }
    }
}
