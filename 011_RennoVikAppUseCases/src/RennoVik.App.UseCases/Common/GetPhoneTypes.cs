/*
 * Loads the phone types from the common repository and returns the repository's result directly. A
 * TaskCanceledException ends in null, so callers must check for null. Every other exception is
 * passed to the custom logger, whose result is returned.
 */
using RennoVik.App.Data.Common.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Common
{
    public class GetPhoneTypes
    {
        private ICommonRepository _commonRepository;
        private ICustomLogger _customLogger;

        public GetPhoneTypes(ICommonRepository commonRepository, ICustomLogger customLogger)
        {
            _commonRepository = commonRepository;
            _customLogger = customLogger;
        }

        /// <summary>
        /// Takes no filter; the token is the only input and is forwarded to the repository.
        /// </summary>
        public async Task<OperationResult<List<PhoneType>>> Invoke(CancellationToken ct)
        {
            try
            {
                return await _commonRepository.GetPhoneTypesAsync(ct);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                return await _customLogger.HandleLogError<OperationResult<List<PhoneType>>>(e);
            }

        }
    }
}
