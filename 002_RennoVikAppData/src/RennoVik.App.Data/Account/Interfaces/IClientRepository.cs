/*
 * Contract for client account data: registration and its update, lookup of a client by user name
 * or numeric id, the password reset flow of requesting a reset by email, verifying the token
 * identified by a guid and posting the new password, and deleting a client.
 */
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Membresia.Entidades.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Account.Interfaces
{
    public interface IClientRepository
    {

        Task<OperationResult<RespuestaGenerica>> PostRegistrationAsync(CancellationToken ct, ClientModel clientModel);
        Task<OperationResult<RespuestaGenerica>> PostUpdateRegistrationAsync(CancellationToken ct, ClientModel clientModel);
        /// <summary>
        /// In ClientRepository these two lookups throw on failure rather than return a failed
        /// result.
        /// </summary>
        Task<OperationResult<Client>> GetClientByUserNameAsync(CancellationToken ct, string username, bool updateAuthClient = false);
        Task<OperationResult<Client>> GetClientByUserIdAsync(CancellationToken ct, int userid);


        Task<OperationResult<ResetPasswordVm>> GetChangePasswordVerifytokenAsync(CancellationToken ct, string guid);
        Task<OperationResult<RespuestaGenerica>> PostChangePasswordAsync(CancellationToken ct, ResetPasswordVm model);
        Task<OperationResult<ResponseGeneric>> RequestPasswordResetAsync(CancellationToken ct, string userEmail);

        Task<OperationResult<RespuestaGenerica>> DeleteClientAsync(CancellationToken ct, OperationRequest<string> operationRequest);
    }
}
