/*
 * Client data operations, forwarding each IClientRepository call to the injected IClientService.
 * The four lookup and registration methods pass the service result through the inherited
 * HandleResponse: a failed result becomes an exception carrying the first error or message, and a
 * successful one with null Data also throws, so callers of those methods only receive results that
 * succeeded with data. The password reset, token verification and deletion methods return the
 * service result without that check, so their callers must inspect success and errors themselves.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Services.Account;
using RennoVik.App.Services.Account.Interfaces;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Membresia.Entidades.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Account
{
    public class ClientRepository : Base.BaseRepository, IClientRepository
    {
        IClientService _clientService;

        public ClientRepository(IClientService clientService)
        {
            _clientService = clientService;
        }

        /// <summary>
        /// updateAuthClient defaults to false and is passed through unchanged; its effect is
        /// decided by the service.
        /// </summary>
        public async Task<OperationResult<Client>> GetClientByUserNameAsync(CancellationToken ct, string username, bool updateAuthClient = false)
        {
            var response = await _clientService.GetClientByUserNameAsync(ct, username, updateAuthClient);
            return HandleResponse(response);
        }

        public async Task<OperationResult<Client>> GetClientByUserIdAsync(CancellationToken ct, int userid)
        {
            var response = await _clientService.GetClientByUserIdAsync(ct, userid);
            return HandleResponse(response);
        }


        /// <summary>
        /// Even a successful registration throws here if the service returns no RespuestaGenerica
        /// in Data.
        /// </summary>
        public async Task<OperationResult<RespuestaGenerica>> PostRegistrationAsync(CancellationToken ct, ClientModel clientModel)
        {
            var response = await _clientService.PostRegistrationAsync(ct, clientModel);
            return HandleResponse(response);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostUpdateRegistrationAsync(CancellationToken ct, ClientModel clientModel)
        {
            var response = await _clientService.PostUpdateRegistrationAsync(ct, clientModel);
            return HandleResponse(response);
        }


        /// <summary>
        /// Not wrapped in HandleResponse: a failed verification comes back as an unsuccessful
        /// OperationResult rather than as an exception.
        /// </summary>
        public async Task<OperationResult<ResetPasswordVm>> GetChangePasswordVerifytokenAsync(CancellationToken ct, string guid)
        {
            return await _clientService.GetChangePasswordVerifytokenAsync(ct, guid);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostChangePasswordAsync(CancellationToken ct, ResetPasswordVm model)
        {
            return await _clientService.PostChangePasswordAsync(ct, model);
        }

        public async Task<OperationResult<ResponseGeneric>> RequestPasswordResetAsync(CancellationToken ct, string userEmail)
        {
            return await _clientService.RequestPasswordResetAsync(ct, userEmail);
        }

        public async Task<OperationResult<RespuestaGenerica>> DeleteClientAsync(CancellationToken ct, OperationRequest<string> operationRequest)
        {
            return await _clientService.DeleteClientAsync(ct, operationRequest);
        }
    }
}
