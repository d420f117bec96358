/*
 * Exposes account operations through IAccountRepository by forwarding every member to the injected
 * IAccountService. The three user properties read and write the service's own properties, and each
 * async method awaits the matching service call with the same arguments. Besides the service
 * reference no state is kept here, so user, social user and configuration values are held by the
 * service, not by this class. Unlike the other repositories, none of these calls go through
 * HandleResponse, so failed results and false outcomes come back as the service gave them instead
 * of as exceptions.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Account.Enums;
using RennoVik.App.Domain.Common;
using RennoVik.App.Services.Account.Interfaces;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Social.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Account
{
    public class AccountRepository : Base.BaseRepository, IAccountRepository
    {
       /// <summary>
       /// Sole dependency; set once in the constructor and used by every member below.
       /// </summary>
       IAccountService _accountService;
        public AccountRepository(IAccountService accountService)
        {
            _accountService = accountService;
        }

        public User ActualUser
        {
            get => _accountService.ActualUser;
            set => _accountService.ActualUser = value;
        }

        public User SocialUser
        {
            get => _accountService.SocialUser;
            set => _accountService.SocialUser = value;
        }

        /// <summary>
        /// Configuracion local del usuario
        /// </summary>
        public UserConfig UserConfig
        {
            get => _accountService.UserConfig;
            set => _accountService.UserConfig = value;
        }

        public async Task LogOff(CancellationToken ct)
        {
            await _accountService.LogOff(ct);
        }

        public async Task<LoginStateEnum> GetLoginStateAsync(CancellationToken ct)
        {
            return await _accountService.GetLoginStateAsync(ct);
        }

        /// <summary>
        /// Returns the service's boolean as is; the cancellation token comes first, ahead of the
        /// credentials, matching the service signature.
        /// </summary>
        public async Task<bool> RequestUserTokenAsync(CancellationToken ct, string username, string password)
        {
            return await _accountService.RequestUserTokenAsync(ct,username, password);
        }

        /// <summary>
        /// socialUser defaults to null and is passed on unchanged, so a null here reaches the
        /// service as null.
        /// </summary>
        public async Task<bool> RequestSocialUserTokenAsync(CancellationToken ct, string socialToken, string provider, string platform, SocialUser socialUser = null)
        {
            return await _accountService.RequestSocialUserTokenAsync(ct, socialToken, provider, platform, socialUser);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostChangeNewPasswordAsync(CancellationToken ct, ChangePasswordModel changePasswordModel)
        {
            return await _accountService.PostChangeNewPasswordAsync(ct, changePasswordModel);
        }
    }
}
