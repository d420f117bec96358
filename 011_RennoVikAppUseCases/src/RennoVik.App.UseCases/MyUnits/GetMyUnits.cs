/*
 * Requests one page of units matching the search words and, when the page holds rows, sorts them
 * by description before returning it. Cancellation returns null, and other exceptions go to the
 * logger's paged error handler.
 */
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Filters;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.MyUnits
{
    public class GetMyUnits
    {
        private IMyUnitsRepository _myUnitsRepository;
        private ICustomLogger _customLogger;
        public GetMyUnits(IMyUnitsRepository myUnitsRepository, ICustomLogger customLogger)
        {
            _myUnitsRepository = myUnitsRepository;
            _customLogger = customLogger;
        }

        public async Task<PagedResult<Unit>> Invoke(CancellationToken ct, string wordsToSearch, int pageIndex, int pageSize)
        {
            try
            {
                var filter = new ClientUnitFilter
                {
                    PalabrasABuscar = wordsToSearch,
                    PageIndex = pageIndex,
                    PageSize = pageSize
                };

                PagedResult<Unit> myUnits = await _myUnitsRepository.GetMyUnitsAsync(ct, filter);

                // Sorting applies only to a page that is non-null, successful and non-empty; any
                // other result is returned untouched.
                if (myUnits != null && myUnits.IsSuccess && myUnits.Rows != null && myUnits.Rows.Any())
                {
                    // OrderBy is lazy, so Rows becomes a query that sorts again on each
                    // enumeration. For descriptions B, A, C, the rows are read as A, B, C.
                    myUnits.Rows = myUnits.Rows.OrderBy(r => r.Descripcion);
                }

                return myUnits;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                // HandleLogErrorForPaged is used instead of HandleLogError because the method
                // returns a PagedResult rather than an OperationResult.
                return await _customLogger.HandleLogErrorForPaged<Unit>(e);
            }
        }
    }
}
