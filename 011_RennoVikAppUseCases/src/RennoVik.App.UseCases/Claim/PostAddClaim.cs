/*
 * Turns a ClaimFormalityModel plus a unit number into a ClaimRequestModel and posts it through the
 * claim repository, returning its OperationResult of ClaimResponseModel.
 */
using RennoVik.App.Data.Claim.Interfaces;
using RennoVik.App.Domain.Claims;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Claim
{
    public class PostAddClaim
    {
        private IClaimRepository _claimRepository;

        public PostAddClaim(IClaimRepository claimRepository)
        {
            _claimRepository = claimRepository;
        }

        public async Task<OperationResult<ClaimResponseModel>> Invoke(CancellationToken ct, ClaimFormalityModel claimFormalityModel,long unit)
        {
            try
            {
                // Only Motive and UrgencyLevel are copied from the formality; the unit comes from
                // the separate parameter. Because the request is built inside the try, a null
                // claimFormalityModel ends in the generic catch as a result made from the
                // exception's message.
                ClaimRequestModel claimRequest = new ClaimRequestModel
                {
                    Motive = claimFormalityModel.Motive,
                    Unit = unit,
                    UrgencyLevel = claimFormalityModel.UrgencyLevel
                };

                return await _claimRepository.PostAddClaimAsync(ct, claimRequest);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                return new OperationResult<ClaimResponseModel>(ex.Message);
            }
        }
    }
}
