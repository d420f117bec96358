/*
 * Looks up a client by user name and returns the repository's result whatever it holds. When the
 * lookup succeeds with a client whose EstaCompleto flag is set, it also promotes the repository's
 * SocialUser to ActualUser. That write to shared account state is the only extra work.
 * Cancellation returns null and other exceptions go to the logger.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.Core.Entities.Usuario;

namespace RennoVik.App.UseCases.Account
{
    public class GetClientByUserName
    {
        private IClientRepository _clientRepository;
        private IAccountRepository _accountRepository;
        private ICustomLogger _customLogger;

        public GetClientByUserName(IClientRepository clientRepository, IAccountRepository accountRepository, ICustomLogger customLogger)
        {
            _clientRepository = clientRepository;
            _accountRepository = accountRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<Client>> Invoke(CancellationToken ct, string username, bool updateAuthClient = false)
        {
            try
            {
                // updateAuthClient defaults to false and is only forwarded; whatever it changes
                // happens inside the repository call.
                OperationResult<Client> clienteResult = await _clientRepository.GetClientByUserNameAsync(ct, username, updateAuthClient);
                // The three nested checks mean a failed result, a null Data or an incomplete
                // client all leave ActualUser untouched. A null clienteResult itself would throw
                // here and land in the generic catch.
                if (clienteResult.IsSuccess)
                {
                    if (clienteResult.Data != null)
                    {
                        if (clienteResult.Data.EstaCompleto)
                        {
                            _accountRepository.ActualUser = _accountRepository.SocialUser;
                        }
                    }
                }
                return clienteResult;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<OperationResult<Client>>(Ex, $"Ocurrió un problema al obtener el cliente. Intente de nuevo mas tarde.");
            }
        }
    }
}
