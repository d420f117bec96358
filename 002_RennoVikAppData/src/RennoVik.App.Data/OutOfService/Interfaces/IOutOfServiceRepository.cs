/*
 * Contract for fetching the out-of-service state as OutOfServiceResponse inside an
 * OperationResult.
 */
using RennoVik.Api.Internal.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.OutOfService.Interfaces
{
    public interface IOutOfServiceRepository
    {
        Task<OperationResult<OutOfServiceResponse>> GetOutOfServiceAsync(CancellationToken ct);
    }
}
