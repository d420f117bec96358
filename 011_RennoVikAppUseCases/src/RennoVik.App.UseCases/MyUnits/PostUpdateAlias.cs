/*
 * Sends a whole Unit to the repository to update its alias and returns the generic answer.
 * Cancellation gives null, and any other exception becomes an OperationResult built from its
 * message, with nothing logged.
 */
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.MyUnits
{
    public class PostUpdateAlias
    {
        private IMyUnitsRepository _myUnitsRepository;

        public PostUpdateAlias(IMyUnitsRepository myUnitsRepository)
        {
            _myUnitsRepository = myUnitsRepository;
        }

        public async Task<OperationResult<RespuestaGenerica>> Invoke(CancellationToken ct, Unit unit)
        {
            try
            {
                // The entire Unit object is forwarded unchanged.
                return await _myUnitsRepository.PostUpdateAliasAsync(ct, unit);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                return new OperationResult<RespuestaGenerica>(e.Message);
            }
        }
    }
}
