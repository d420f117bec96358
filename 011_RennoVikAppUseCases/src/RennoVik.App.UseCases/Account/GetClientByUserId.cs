/*
 * Fetches a client by numeric user id through the client repository and passes its OperationResult
 * back unchanged. A TaskCanceledException becomes a null result. Any other exception goes to the
 * logger's HandleLogError with a retry-later message, and that call's return value is returned
 * instead.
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
    public class GetClientByUserId
    {
        private IClientRepository _clientRepository;
        private ICustomLogger _customLogger;

        public GetClientByUserId(IClientRepository clientRepository, ICustomLogger customLogger)
        {
            _clientRepository = clientRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<Client>> Invoke(CancellationToken ct,int userid)
        {
            try
            {
                return await _clientRepository.GetClientByUserIdAsync(ct, userid);
            }
            catch (TaskCanceledException)
            {
                // Null here means cancelled, which is distinct from a failed OperationResult;
                // callers need a null check.
                return null;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<OperationResult<Client>>(Ex, $"Ocurrió un problema al obtener el cliente. Intente de nuevo mas tarde.");
            }
        }
    }
}
