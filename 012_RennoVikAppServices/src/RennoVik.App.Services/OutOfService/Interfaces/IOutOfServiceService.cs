/*
 * Contract that fetches the out-of-service notice as an OperationResult.
 */
using RennoVik.Api.Internal.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.OutOfService.Interfaces
{
    public interface IOutOfServiceService
    {
        Task<OperationResult<OutOfServiceResponse>> GetOutOfServiceAsync(CancellationToken ct);
    }
}
