/*
 * Loads the public claims container from the claim repository and returns its OperationResult
 * unchanged. Cancellation returns null, and other exceptions go to the logger without a custom
 * message.
 */
using RennoVik.App.Data.Claim.Interfaces;
using RennoVik.App.Domain.Claims;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Claim
{
    public class GetPublicClaims
    {
        private IClaimRepository _claimRepository;
        private ICustomLogger _customLogger;

        public GetPublicClaims(IClaimRepository claimRepository,ICustomLogger customLogger)
        {
            _claimRepository = claimRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<ClaimContainerModel>> Invoke(CancellationToken ct, string unit = null)
        {
            try
            {
                return await _claimRepository.GetPublicClaimsAsync(ct);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                // No message is passed, so with CustomLogger the user sees the fallback
                // retry-later text and the caller gets null.
                return await _customLogger.HandleLogError<OperationResult<ClaimContainerModel>>(ex);
            }
        }
    }
}
