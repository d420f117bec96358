/*
 * Asks the client repository to start a password reset for an email address. It returns an
 * OperationResult of ResponseGeneric, not the RespuestaGenerica used by the other password use
 * cases. Cancellation yields null; other exceptions go to the logger.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Account
{
    public class PostResetPassword
    {
        private IClientRepository _clientRepository;
        private ICustomLogger _customLogger;

        public PostResetPassword(IClientRepository clientRepository, ICustomLogger customLogger)
        {
            _clientRepository = clientRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<ResponseGeneric>> Invoke(CancellationToken ct,string email)
        {
            try
            {
                // The email is forwarded exactly as given; no format or empty check happens here.
                return await _clientRepository.RequestPasswordResetAsync(ct, email);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<OperationResult<ResponseGeneric>>(Ex, $"Ocurrió un problema al intentar el reset del password. Intente de nuevo mas tarde.");
            }
        }
    }
}
