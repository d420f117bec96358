/*
 * Requests a user token from the account repository using a social login token, the provider and
 * platform names, and an optional SocialUser. All of these pass through untouched, and the
 * repository's success flag is returned.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Social.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Account
{
    public class LoginSocialUser
    {
        private IAccountRepository _accountRepository;
        private ICustomLogger _customLogger;

        public LoginSocialUser(IAccountRepository accountRepository, ICustomLogger customLogger)
        {
            _accountRepository = accountRepository;
            _customLogger = customLogger;
        }

        public async Task<bool> Invoke(CancellationToken ct, string socialToken, string provider, string platform, SocialUser socialUser=null)
        {
            try
            {
                return await _accountRepository.RequestSocialUserTokenAsync(ct, socialToken, provider, platform, socialUser);
            }
            catch (TaskCanceledException)
            {
                // Cancellation reports false, the same value as a failed login, so callers cannot
                // tell the two apart. Other errors return what HandleLogError<bool> yields, which
                // is false with CustomLogger since it returns default.
                return false;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<bool>(Ex, "No se pudo autenticar al usuario. Verifique sus datos e intente de nuevo.");
            }
        }
    }
}
