/*
 * Asks the claim repository for the list of available claim formalities and returns its result
 * unchanged. A cancelled task gives null, and any other exception is passed to the custom logger,
 * which supplies the result returned instead.
 */
using RennoVik.App.Data.Claim.Interfaces;
using RennoVik.App.Domain.Claims;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Claim
{
    public class GetClaimsAvailable
    {
        private IClaimRepository _claimRepository;
        private ICustomLogger _customLogger;

        public GetClaimsAvailable(IClaimRepository claimRepository, ICustomLogger customLogger)
        {
            _claimRepository = claimRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<List<ClaimFormalityModel>>> Invoke(CancellationToken ct)
        {
            try
            {
                return await _claimRepository.GetClaimsAvailableAsync(ct);
            }
            catch (TaskCanceledException)
            {
                // Cancellation is not reported as an error. Callers receive null and must check
                // for it before reading the result.
                return null;
            }
            catch (Exception ex)
            {
                return await _customLogger.HandleLogError<OperationResult<List<ClaimFormalityModel>>>(ex);
            }
        }
    }
}
