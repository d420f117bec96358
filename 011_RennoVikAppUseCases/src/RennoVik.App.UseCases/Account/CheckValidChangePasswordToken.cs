/*
 * Asks the client repository whether a password-change token taken from a URL is valid, and
 * returns the repository's OperationResult unchanged. A cancellation gives null. Any other
 * exception goes to the logger's HandleLogError, and whatever that returns becomes the result.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Membresia.Entidades.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Account
{
    public class CheckValidChangePasswordToken
    {
        private IClientRepository _clientRepository;
        private ICustomLogger _customLogger;

        public CheckValidChangePasswordToken(IClientRepository clientRepository, ICustomLogger customLogger)
        {
            _clientRepository = clientRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<ResetPasswordVm>> Invoke(CancellationToken ct, string urlToken)
        {
            try
            {
                return await _clientRepository.GetChangePasswordVerifytokenAsync(ct,urlToken);
            }
            catch (TaskCanceledException)
            {
                // A cancelled request returns null rather than a failed result, so callers must
                // check for null before reading IsSuccess.
                return null;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<OperationResult<ResetPasswordVm>>(Ex, $"Ocurrió un problema al verificar la url. Intente de nuevo mas tarde.");
            }
        }
    }
}
