/*
 * Fetches the out-of-service information from its repository and returns that OperationResult as
 * received. A cancelled task returns null, while any other exception is handed to the custom
 * logger's HandleLogError, and whatever that returns becomes the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.OutOfService.Interfaces;
using RennoVik.App.Domain;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Api.Internal.Entities;
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.App.UseCases.OutOfService
{
    public class GetOutOfService
    {
        #region Attributes

        private IOutOfServiceRepository _outOfServiceRepository = null;
        private ICustomLogger _customLogger = null;
        #endregion

        #region Constructors

        public GetOutOfService(IOutOfServiceRepository outOfServiceRepository, ICustomLogger customLogger)
        {
            _outOfServiceRepository = outOfServiceRepository;
            _customLogger = customLogger;
        }

        #endregion

        #region Actions

        public async Task<OperationResult<OutOfServiceResponse>> Invoke(CancellationToken ct)
        {
            try
            {
                return await _outOfServiceRepository.GetOutOfServiceAsync(ct);
            }
            catch (TaskCanceledException)
            {
                // Cancellation is told apart from other failures only by this null; the logger is
                // not involved on this path.
                return null;
            }
            catch (Exception ex)
            {
                return await _customLogger.HandleLogError<OperationResult<OutOfServiceResponse>>(ex);                
            }
        }

        #endregion
    }
}
