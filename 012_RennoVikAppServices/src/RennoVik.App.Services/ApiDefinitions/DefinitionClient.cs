/*
 * Refit interface for client endpoints: the client's units, registering and updating a client, and
 * lookups by user name or id. It also covers the reset request by email, client removal, and a
 * service-status call that sits under /api/website rather than /api/client.
 */
using RennoVik.App.Domain;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface IClientApiDefinition
    {
        /// <summary>
        /// GetMyUnits and GetMyUnitsFiltered return a bare PagedResult and not an OperationResult,
        /// unlike the other calls here; the filtered form is a POST carrying a ClientUnitFilter.
        /// </summary>
        [Get("/api/client/units")]
        Task<PagedResult<Unit>> GetMyUnits(CancellationToken ct);
        [Post("/api/client/filteredunits")]
        Task<PagedResult<Unit>> GetMyUnitsFiltered(CancellationToken ct, ClientUnitFilter filter);

        [Post("/api/client/register")]
        Task<OperationResult<RespuestaGenerica>> PostRegistration(CancellationToken ct, ClientModel clientModel);

        [Post("/api/client/update")]
        Task<OperationResult<RespuestaGenerica>> PostUpdate(CancellationToken ct, ClientModel clientModel);

        /// <summary>
        /// {username} is filled from the username argument, so the name becomes one path segment of
        /// the URL.
        /// </summary>
        [Get("/api/client/get/{username}")]
        Task<OperationResult<Client>> GetByUserName(CancellationToken ct, string username);

        [Get("/api/client/getbyid/{userid}")]
        Task<OperationResult<Client>> GetByUserId(CancellationToken ct, int userid);

        [Get("/api/website/servicestatus")]
        Task<OperationResult<ServiceStatusModel>> GetServicesStatus(CancellationToken ct);

        /// <summary>
        /// The email address itself is a route segment here, not a body field.
        /// </summary>
        [Get("/api/client/{userEmail}/password/reset")]
        Task<OperationResult<ResponseGeneric>> RequestPasswordReset(CancellationToken ct, string userEmail);

        [Post("/api/client/remove")]
        Task<OperationResult<RespuestaGenerica>> DeleteClient(CancellationToken ct, OperationRequest<string> operationRequest);
    }
}
