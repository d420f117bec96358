/*
 * Fetches the out-of-service response from the injected service and returns it as is.
 */
using RennoVik.Api.Internal.Entities;
using RennoVik.App.Data.Base;
using RennoVik.App.Data.OutOfService.Interfaces;
using RennoVik.App.Services.OutOfService.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.OutOfService
{
    public class OutOfServiceRepository : BaseRepository, IOutOfServiceRepository
    {
        IOutOfServiceService _outOfServiceService;
        public OutOfServiceRepository(IOutOfServiceService outOfServiceService)
        {
            _outOfServiceService = outOfServiceService;
        }

        /// <summary>
        /// Although the class derives from BaseRepository, this method skips HandleResponse and
        /// returns the service's OperationResult directly.
        /// </summary>
        public async Task<OperationResult<OutOfServiceResponse>> GetOutOfServiceAsync(CancellationToken ct)
        {
            return await _outOfServiceService.GetOutOfServiceAsync(ct);
        }
    }
}
