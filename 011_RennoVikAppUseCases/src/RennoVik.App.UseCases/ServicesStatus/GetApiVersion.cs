/*
 * Reads the API version string from the services-status repository. On cancellation or any other
 * exception it returns a new OperationResult whose Data is string.Empty, without setting
 * IsSuccess. A caller reading Data therefore gets a string rather than null on those paths.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.ServicesStatus.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.App.UseCases.ServicesStatus
{
    public class GetApiVersion
    {
        #region Attributes

        private IServicesStatusRepository _servicesStatusRepository = null;
        private ICustomLogger _customLogger = null;
        #endregion

        #region Constructors

        public GetApiVersion(IServicesStatusRepository servicesStatusRepository, ICustomLogger customLogger)
        {
            _servicesStatusRepository = servicesStatusRepository;
            _customLogger = customLogger;
        }

        #endregion

        #region Actions

        public async Task<OperationResult<string>> Invoke(CancellationToken ct)
        {
            try
            {
                var version = await _servicesStatusRepository.GetApiVersionAsync(ct);
                return version;
            }
            catch (TaskCanceledException)
            {
                return new OperationResult<string>() { Data = string.Empty };
            }
            catch (Exception)
            {
                return new OperationResult<string>() { Data = string.Empty };
            }
        }

        #endregion
    }
}
