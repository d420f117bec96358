/*
 * Fetches the latest app version record as a MobileConfig from the services-status repository. Any
 * failure, cancelled or not, returns a new OperationResult with Data null and IsSuccess false, so
 * callers check IsSuccess rather than testing the result for null. No exception is logged or
 * rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.ServicesStatus.Interfaces;
using RennoVik.App.Domain.Configuration;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.App.UseCases.ServicesStatus
{
    public class GetLastAppVersion
    {
        #region Attributes

        private IServicesStatusRepository _servicesStatusRepository = null;
        private ICustomLogger _customLogger = null;
        #endregion

        #region Constructors

        public GetLastAppVersion(IServicesStatusRepository servicesStatusRepository, ICustomLogger customLogger)
        {
            _servicesStatusRepository = servicesStatusRepository;
            _customLogger = customLogger;
        }

        #endregion

        #region Actions

        public async Task<OperationResult<MobileConfig>> Invoke(CancellationToken ct)
        {
            try
            {
                // A null returned by the repository is not replaced and reaches the caller
                // unchanged.
                return await _servicesStatusRepository.GetAppLastVersionAsync(ct);
            }
            catch (TaskCanceledException)
            {
                return new OperationResult<MobileConfig>() { Data = null, IsSuccess = false };
            }
            catch (Exception)
            {
                return new OperationResult<MobileConfig>() { Data = null, IsSuccess = false };
            }
        }

        #endregion
    }
}
