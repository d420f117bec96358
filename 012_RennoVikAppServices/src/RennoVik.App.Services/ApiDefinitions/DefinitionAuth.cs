/*
 * Refit interface for the one endpoint that trades an external login model for a TokenDTO.
 */
using RennoVik.Core.Entities.DTOs;
using BRILATIA.Framework.Libreria.Comun;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface IAuthApiDefinition
    {
        [Post("/api/auth/tokenexternal")]
        Task<OperationResult<TokenDTO>> LoginWithExternalToken(CancellationToken ct, LoginExternalModelDTO loginModel);
    }
}
