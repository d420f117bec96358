/*
 * Submits a ResetPasswordVm, the type CheckValidChangePasswordToken yields for a URL token, to the
 * client repository and passes back its OperationResult. Cancellation returns null. Other
 * exceptions are routed to the logger's HandleLogError, whose result replaces the repository
 * result.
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
    public class PostChangePassword
    {
        private IClientRepository _clientRepository;
        private ICustomLogger _customLogger;

        public PostChangePassword(IClientRepository clientRepository, ICustomLogger customLogger)
        {
            _clientRepository = clientRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<RespuestaGenerica>> Invoke(CancellationToken ct, ResetPasswordVm model)
        {
            try
            {
                return await _clientRepository.PostChangePasswordAsync(ct, model);
            }
            catch (TaskCanceledException)
            {
                // Returning null keeps cancellation silent: no alert is shown and no error is
                // reported.
                return null;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<OperationResult<RespuestaGenerica>>(Ex, $"Ocurrió un problema al intentar cambiar el password. Intente de nuevo mas tarde.");
            }
        }
    }
}
