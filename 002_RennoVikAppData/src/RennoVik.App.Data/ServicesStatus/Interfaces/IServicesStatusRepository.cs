/*
 * Contract for backend status checks: service status, the API version as a string, and the latest
 * app version details as MobileConfig.
 */
using RennoVik.App.Domain;
using RennoVik.App.Domain.Configuration;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.ServicesStatus.Interfaces
{
    public interface IServicesStatusRepository
    {
        Task<OperationResult<ServiceStatusModel>> GetServicesStatusAsync(CancellationToken ct);
        Task<OperationResult<string>> GetApiVersionAsync(CancellationToken ct);
        Task<OperationResult<MobileConfig>> GetAppLastVersionAsync(CancellationToken ct);
    }
}
