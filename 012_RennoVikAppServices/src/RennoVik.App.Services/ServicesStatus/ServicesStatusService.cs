/*
 * Reads service status, the API version and the latest app version settings through REST clients
 * from IAuthenticatedService, passing the cancellation token and returning each OperationResult
 * unchanged.
 */
using RennoVik.App.Domain;
using RennoVik.App.Domain.Configuration;
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.ServicesStatus.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ServicesStatus
{
    public class ServicesStatusService : IServicesStatusService
    {
        IAuthenticatedService _apiService;
        public ServicesStatusService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        public async Task<OperationResult<ServiceStatusModel>> GetServicesStatusAsync(CancellationToken ct)
        {
            // Uses IClientApiDefinition, while the two version calls use IInfoApiDefinition.
            return await this._apiService.GetRestService<IClientApiDefinition>().GetServicesStatus(ct);
        }

        public async Task<OperationResult<string>> GetApiVersionAsync(CancellationToken ct)
        {
            return await this._apiService.GetRestService<IInfoApiDefinition>().GetApiVersion(ct);
        }

        public async Task<OperationResult<MobileConfig>> GetAppLastVersionAsync(CancellationToken ct)
        {
            // The result type is MobileConfig, so this returns a configuration object rather than
            // a version string.
            return await this._apiService.GetRestService<IInfoApiDefinition>().GetAppLastVersion(ct);
        }
    }
}
