/*
 * Google contract: ISocialService plus profile lookup by access token and ID-token validation
 * against a client id.
 */
using BRILATIA.Framework.Social.Google.Entities;
using BRILATIA.Framework.Social.Interfaces;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Google.Interfaces
{
    public interface IGoogleProfileService : ISocialService
    {
        Task<GoogleProfile> GetProfileAsync(string accessToken);
        Task<bool> ValidateTokenAsync(string accessToken, string clientId);
    }
}
