/*
 * Retrieves the available claim formality models from the claim repository and returns its
 * OperationResult. Cancellation gives null and other exceptions go to the logger.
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
    public class GetPublicClaimsAvailable
    {
        private IClaimRepository _claimRepository;
        private ICustomLogger _customLogger;

        public GetPublicClaimsAvailable(IClaimRepository claimRepository, ICustomLogger customLogger)
        {
            _claimRepository = claimRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<List<ClaimFormalityModel>>> Invoke(CancellationToken ct)
        {
            try
            {
                return await _claimRepository.GetPublicClaimsAvailableAsync(ct);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception Ex)
            {
                // Only the exception is passed, so with CustomLogger the alert shows the generic
                // retry-later text and the caller receives null.
                return await _customLogger.HandleLogError<OperationResult<List<ClaimFormalityModel>>>(Ex);
            }
        }
    }
}
