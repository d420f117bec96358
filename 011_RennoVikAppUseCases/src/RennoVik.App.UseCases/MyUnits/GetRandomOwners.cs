/*
 * Returns the list of strings that GetRandomOwnersAsync produces for a unit, unchanged. A
 * cancelled task gives null, and any other exception is passed to the custom logger, whose result
 * is returned.
 */
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.MyUnits
{
    public class GetRandomOwners
    {
        private IMyUnitsRepository _myUnitsRepository;
        private ICustomLogger _customLogger;

        public GetRandomOwners(IMyUnitsRepository myUnitsRepository, ICustomLogger customLogger)
        {
            _myUnitsRepository = myUnitsRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<List<string>>> Invoke(CancellationToken ct, string unit)
        {
            try
            {
                return await _myUnitsRepository.GetRandomOwnersAsync(ct, unit);
            }
            catch (TaskCanceledException)
            {
                // Null here means cancellation, not an empty list, so callers should tell the two
                // apart.
                return null;
            }
            catch (Exception e)
            {
                return await _customLogger.HandleLogError<OperationResult<List<string>>>(e);
            }
        }
    }
}
