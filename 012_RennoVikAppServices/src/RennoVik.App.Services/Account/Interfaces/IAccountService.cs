/*
 * Contract for the signed-in session. It holds the current user, the user from a social sign-in
 * and the user's settings, and reports the login state. It signs in with a username and password
 * or with a social provider token, signs out, and changes the password.
 */
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Account.Enums;
using RennoVik.App.Domain.Common;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Social.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Account.Interfaces
{
    public interface IAccountService
    {
        User ActualUser { get; set; }
        User SocialUser { get; set; }
        UserConfig UserConfig { get; set; }
        Task LogOff(CancellationToken ct);
        Task<LoginStateEnum> GetLoginStateAsync(CancellationToken ct);


        Task<bool> RequestUserTokenAsync(CancellationToken ct, string username, string password);
        /// <summary>
        /// socialUser is optional and defaults to null, so callers can sign in with only the
        /// provider token, provider name and platform.
        /// </summary>
        Task<bool> RequestSocialUserTokenAsync(CancellationToken ct, string socialToken, string provider, string platform, SocialUser socialUser = null);
        Task<OperationResult<RespuestaGenerica>> PostChangeNewPasswordAsync(CancellationToken ct, ChangePasswordModel changePasswordModel);
    }
}
