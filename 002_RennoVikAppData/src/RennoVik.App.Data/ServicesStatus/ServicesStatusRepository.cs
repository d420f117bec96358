/*
 * Reports service status, the API version and the latest mobile app configuration. Each comes from
 * the injected status service and passes through the inherited HandleResponse. Nothing is cached,
 * so each call reaches the service.
 */
using RennoVik.App.Data.Base;
using RennoVik.App.Data.ServicesStatus.Interfaces;
using RennoVik.App.Domain;
using RennoVik.App.Domain.Configuration;
using RennoVik.App.Services.ServicesStatus.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.ServicesStatus
{
    public class ServicesStatusRepository : BaseRepository, IServicesStatusRepository
    {
        IServicesStatusService _servicesStatusService;
        public ServicesStatusRepository(IServicesStatusService servicesStatusService)
        {
            _servicesStatusService = servicesStatusService;
        }

        public async Task<OperationResult<ServiceStatusModel>> GetServicesStatusAsync(CancellationToken ct)
        {
            var response = await _servicesStatusService.GetServicesStatusAsync(ct);
            return HandleResponse(response);
        }

        /// <summary>
        /// The API version arrives as a plain string inside the result.
        /// </summary>
        public async Task<OperationResult<string>> GetApiVersionAsync(CancellationToken ct)
        {
            var response = await _servicesStatusService.GetApiVersionAsync(ct);
            return HandleResponse(response);
        }

        /// <summary>
        /// The latest app version comes back as a MobileConfig object, not as a version string.
        /// </summary>
        public async Task<OperationResult<MobileConfig>> GetAppLastVersionAsync(CancellationToken ct)
        {
            var response = await _servicesStatusService.GetAppLastVersionAsync(ct);
            return HandleResponse(response);
        }
    }
}
