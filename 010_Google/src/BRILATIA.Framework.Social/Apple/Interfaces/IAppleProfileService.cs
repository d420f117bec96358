/*
 * Apple contract: ISocialService plus the validation overload that takes a client id.
 */
using BRILATIA.Framework.Social.Interfaces;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Apple.Interfaces
{
    public interface IAppleProfileService : ISocialService
    {
        Task<bool> ValidateTokenAsync(string token, string clientId);
    }
}
