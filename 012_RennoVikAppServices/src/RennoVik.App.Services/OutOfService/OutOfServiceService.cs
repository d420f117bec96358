/*
 * Asks the API for out-of-service information with one call through the IInfoApiDefinition client
 * from IAuthenticatedService, and returns the result as received.
 */
using RennoVik.Api.Internal.Entities;
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.OutOfService.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.OutOfService
{
    public class OutOfServiceService : IOutOfServiceService
    {
        IAuthenticatedService _apiService;
        public OutOfServiceService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        public async Task<OperationResult<OutOfServiceResponse>> GetOutOfServiceAsync(CancellationToken ct)
        {
            // Exceptions from the REST client are not caught here and reach the caller.
            return await this._apiService.GetRestService<IInfoApiDefinition>().GetOutOfService(ct);
        }
    }
}
