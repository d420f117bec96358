/*
 * Asks the account repository to log off. Cancellation is swallowed silently, and any other
 * exception is sent to the logger with its default message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;

namespace RennoVik.App.UseCases.Account
{
    public class LogOff
    {
        private IAccountRepository _accountRepository;
        private ICustomLogger _customLogger;
        public LogOff(IAccountRepository accountRepository, ICustomLogger customLogger)
        {
            _accountRepository = accountRepository;
            _customLogger = customLogger;
        }

        public async Task Invoke(CancellationToken ct)
        {
            try
            {
                await _accountRepository.LogOff(ct);
            }
            catch (TaskCanceledException){}
            catch (Exception ex)
            {
                // The bool type argument only satisfies the generic signature; the returned value
                // is discarded because Invoke returns a bare Task.
                await _customLogger.HandleLogError<bool>(ex);
            }
          
        }
    }
}
