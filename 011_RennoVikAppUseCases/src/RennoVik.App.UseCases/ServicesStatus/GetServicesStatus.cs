/*
 * Fetches the current ServiceStatusModel from the services-status repository and returns the
 * OperationResult as received. Cancellation returns null; any other exception goes to the custom
 * logger's HandleLogError, whose result of the same type is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.ServicesStatus.Interfaces;
using RennoVik.App.Domain;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.App.UseCases.ServicesStatus
{
    public class GetServicesStatus
    {
        #region Attributes

        private IServicesStatusRepository _servicesStatusRepository = null;
        private ICustomLogger _customLogger = null;
        #endregion

        #region Constructors

        public GetServicesStatus(IServicesStatusRepository servicesStatusRepository, ICustomLogger customLogger)
        {
            _servicesStatusRepository = servicesStatusRepository;
            _customLogger = customLogger;
        }

        #endregion

        #region Actions

        /// <summary>
        /// The token is passed straight to the repository; nothing is read or changed before or
        /// after the call.
        /// </summary>
        public async Task<OperationResult<ServiceStatusModel>> Invoke(CancellationToken ct)
        {
            try
            {
                return await _servicesStatusRepository.GetServicesStatusAsync(ct);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                return await _customLogger.HandleLogError<OperationResult<ServiceStatusModel>>(ex);                
            }
        }

        #endregion
    }
}
