/*
 * Loads the payment records for one unit from the my-units repository and returns the result
 * unchanged. Cancellation returns null rather than a result, so callers must check for null. Every
 * other exception goes to the custom logger, which builds the result that is returned.
 */
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.Domain.MyUnits;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.MyUnits
{
    public class GetPayments
    {
        private IMyUnitsRepository _myUnitsRepository;
        private ICustomLogger _customLogger;

        public GetPayments(IMyUnitsRepository myUnitsRepository, ICustomLogger customLogger)
        {
            _myUnitsRepository = myUnitsRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<List<PaymentModel>>> Invoke(CancellationToken ct, string unit)
        {
            try
            {
                // The unit string is forwarded as given.
                return await _myUnitsRepository.GetPaymentsAsync(ct, unit);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                return await _customLogger.HandleLogError<OperationResult<List<PaymentModel>>>(e);
            }
        }
    }
}
