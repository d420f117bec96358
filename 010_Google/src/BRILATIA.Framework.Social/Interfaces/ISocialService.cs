/*
 * Common provider contract: validate a token, optionally against a client id, and turn a token
 * into a SocialUser.
 */
using BRILATIA.Framework.Social.Entities;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Interfaces
{
    public interface ISocialService
    {
        Task<bool> ValidateTokenAsync(string token);
        Task<bool> ValidateTokenAsync(string token, string clientId);
        Task<SocialUser> GetUserDetailsFromTokenAsync(string token);
    }
}
