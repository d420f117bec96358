/*
 * Microsoft contract: ISocialService, restating the one-argument validation that the Graph-based
 * service implements.
 */
using BRILATIA.Framework.Social.Interfaces;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Microsoft.Interfaces
{
    public interface IMicrosoftProfileService : ISocialService
    {
        Task<bool> ValidateTokenAsync(string token);
    }
}
