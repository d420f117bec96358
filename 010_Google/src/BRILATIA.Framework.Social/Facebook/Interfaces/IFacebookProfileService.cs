/*
 * Facebook contract: ISocialService plus validation of a token against an app id and secret.
 */
using BRILATIA.Framework.Social.Interfaces;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Facebook.Interfaces
{
    public interface IFacebookProfileService : ISocialService
    {
        Task<bool> ValidateTokenAsync(string token, string facebookAppId, string facebookAppSecret);
    }
}
