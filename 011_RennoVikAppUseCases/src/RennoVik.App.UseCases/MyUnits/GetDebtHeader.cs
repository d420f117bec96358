/*
 * Gets the debt header for a unit from the my-units repository and returns the repository's result
 * as is. Callers receive null when the task is cancelled and the logger's result for any other
 * exception.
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
    public class GetDebtHeader
    {
        private IMyUnitsRepository _myUnitsRepository;
        private ICustomLogger _customLogger;

        public GetDebtHeader(IMyUnitsRepository myUnitsRepository, ICustomLogger customLogger)
        {
            _myUnitsRepository = myUnitsRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<DebtHeader>> Invoke(CancellationToken ct, string unit)
        {
            try
            {
                return await _myUnitsRepository.GetDebtHeaderAsync(ct, unit);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                // The exception itself goes to HandleLogError, which supplies the OperationResult
                // that is returned.
                return await _customLogger.HandleLogError<OperationResult<DebtHeader>>(e);
            }
        }
    }
}
