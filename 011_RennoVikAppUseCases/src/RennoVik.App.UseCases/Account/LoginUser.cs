/*
 * Requests a user token from the account repository with a user name and password and returns its
 * success flag. Cancellation gives false without any alert. Other exceptions go to the logger with
 * a message asking the user to check their details.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Account
{
    public class LoginUser
    {
        private IAccountRepository _accountRepository;
        private ICustomLogger _customLogger;

        public LoginUser(IAccountRepository accountRepository, ICustomLogger customLogger)
        {
            _accountRepository = accountRepository;
            _customLogger = customLogger;
        }

        public async Task<bool> Invoke(CancellationToken ct, string userName, string password)
        {
            try
            {
                return await _accountRepository.RequestUserTokenAsync(ct, userName, password);
            }
            catch (TaskCanceledException)
            {
                return false;
            }
            catch (Exception Ex)
            {
                // With CustomLogger this yields default(bool), that is false, and only after the
                // user has dismissed the alert.
                return await _customLogger.HandleLogError<bool>(Ex, "No se pudo autenticar al usuario. Verifique sus datos e intente de nuevo.");
            }
        }
    }
}
