/*
 * Refit interface for the account password endpoints: Refit turns each attributed method into one
 * HTTP call on the route in its attribute, and the CancellationToken cancels that request.
 */
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Membresia.Entidades.ViewModels;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface IAccountApiDefinition
    {
        [Post("/api/account/changepassword")]
        Task<OperationResult<RespuestaGenerica>> PostChangePassword(CancellationToken ct, ResetPasswordVm model);

        /// <summary>
        /// The {guid} placeholder in the route is filled from the guid parameter of the same name.
        /// </summary>
        [Get("/api/account/changepassword/verifytoken/{guid}")]
        Task<OperationResult<ResetPasswordVm>> GetChangePasswordVerifytokenAsync(CancellationToken ct, string guid);

        [Post("/api/account/changenewpassword")]
        Task<OperationResult<RespuestaGenerica>> PostChangeNewPassword(CancellationToken ct, ChangePasswordModel changePasswordModel);
    }   
}
