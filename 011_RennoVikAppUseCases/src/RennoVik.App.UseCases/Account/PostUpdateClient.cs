/*
 * Sends an edited ClientModel to the client repository's update-registration call and returns its
 * OperationResult unchanged. ActualUser is not refreshed here, so code that needs it current
 * afterwards must set it through UpdateActualUser or GetClientByUserName. Cancellation returns
 * null; other exceptions go to the logger.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Account
{
    public class PostUpdateClient
    {
        private IClientRepository _clientRepository;
        private IAccountRepository _accountRepository;
        private ICustomLogger _customLogger;

        public PostUpdateClient(IClientRepository clientRepository, IAccountRepository accountRepository, ICustomLogger customLogger)
        {
            _clientRepository = clientRepository;
            _accountRepository = accountRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<RespuestaGenerica>> Invoke(CancellationToken ct, ClientModel clientModel)
        {
            try
            {
                return await _clientRepository.PostUpdateRegistrationAsync(ct, clientModel);
            }
            catch (TaskCanceledException)
            {
                // Null means the token was cancelled; no alert is shown in that case.
                return null;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<OperationResult<RespuestaGenerica>>(Ex, "No se pudo autenticar al usuario. Verifique sus datos e intente de nuevo.");
            }
        }
    }
}
