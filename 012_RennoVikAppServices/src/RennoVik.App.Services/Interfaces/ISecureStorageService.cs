/*
 * Contract for secure storage of the auth token and the app's device guid; the remove methods
 * report the outcome as a bool.
 */
using RennoVik.Core.Entities.DTOs;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Interfaces
{
    public interface ISecureStorageService
    {
        Task<TokenDTO> GetAuthTokenAsync();
        void SetAuthToken(TokenDTO token);
        bool RemoveAuthToken();
        Task<string> GetAppDeviceGuidAsync();
        void SetAppDeviceGuid(string appDeviceGuid);
        bool RemoveAllToken();
    }
}
