/*
 * Loads a single unit by its numeric id from the my-units repository and returns the result as is.
 * Cancellation yields null, and other exceptions are turned into the logger's result.
 */
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.MyUnits
{
    public class GetUnit
    {
        private IMyUnitsRepository _myUnitsRepository;
        private ICustomLogger _customLogger;

        public GetUnit(IMyUnitsRepository myUnitsRepository, ICustomLogger customLogger)
        {
            _myUnitsRepository = myUnitsRepository;
            _customLogger = customLogger;
        }

        /// <summary>
        /// Unlike the other unit use cases here, the unit is identified by a long rather than a
        /// string.
        /// </summary>
        public async Task<OperationResult<Unit>> Invoke(CancellationToken ct, long unit)
        {
            try
            {
                return await _myUnitsRepository.GetUnitAsync(ct, unit);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                return await _customLogger.HandleLogError<OperationResult<Unit>>(e);
            }
        }
    }
}
