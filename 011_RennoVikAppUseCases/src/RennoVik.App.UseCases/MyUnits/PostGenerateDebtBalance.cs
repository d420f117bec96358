/*
 * Asks the my-units repository to generate a debt balance for a unit and returns its response
 * model. Cancellation returns null. Any other exception is wrapped, by message only, in a new
 * OperationResult, with nothing logged.
 */
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.Domain.Invoice;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.MyUnits
{
    public class PostGenerateDebtBalance
    {
        private IMyUnitsRepository _myUnitsRepository;

        public PostGenerateDebtBalance(IMyUnitsRepository myUnitsRepository)
        {
            _myUnitsRepository = myUnitsRepository;
        }

        public async Task<OperationResult<DebtBalanceResponseModel>> Invoke(CancellationToken ct, string unit)
        {
            try
            {
                // The unit string is passed to the repository as given.
                return await _myUnitsRepository.PostGenerateDebtBalanceAsync(ct, unit);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                return new OperationResult<DebtBalanceResponseModel>(e.Message);
            }

        }
    }
}
