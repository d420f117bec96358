/*
 * Fetches claim lists, the claim formalities available, the detail of a public claim, and submits
 * new claims, both per unit and public, by forwarding each call to the injected IClaimService.
 * Every method sends the service result through the inherited HandleResponse, so callers get back
 * only successful results whose Data is non-null; any failure, or success without data, surfaces
 * as an exception with the first error, the first message or a generic text. All results here are
 * OperationResult, so the overload that checks Data is the one that runs, never the paged one.
 */
using RennoVik.App.Data.Base;
using RennoVik.App.Data.Claim.Interfaces;
using RennoVik.App.Domain.Claims;
using RennoVik.App.Services.Claim.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Claim
{
    public class ClaimRepository : BaseRepository, IClaimRepository
    {
        /// <summary>
        /// Only field; assigned in the constructor and not replaced afterwards.
        /// </summary>
        private IClaimService _claimService;

        public ClaimRepository(IClaimService claimService)
        {
            _claimService = claimService;
        }

        public async Task<OperationResult<ClaimContainerModel>> GetClaimsAsync(CancellationToken ct, string unit)
        {
            var response = await _claimService.GetClaimsAsync(ct, unit);
            return HandleResponse(response);
        }

        /// <summary>
        /// A success with an empty list still passes, since HandleResponse only rejects a null
        /// Data.
        /// </summary>
        public async Task<OperationResult<List<ClaimFormalityModel>>> GetClaimsAvailableAsync(CancellationToken ct)
        {
            var response = await _claimService.GetClaimsAvailableAsync(ct);
            return HandleResponse(response);
        }

        public async Task<OperationResult<PublicClaimModel>> GetPublicClaimDetailAsync(CancellationToken ct, PublicClaimDetailRequestModel claimRequestModel)
        {
            var response = await _claimService.GetPublicClaimDetailAsync(ct, claimRequestModel);
            return HandleResponse(response);
        }

        public async Task<OperationResult<ClaimContainerModel>> GetPublicClaimsAsync(CancellationToken ct)
        {
            var response = await _claimService.GetPublicClaimsAsync(ct);
            return HandleResponse(response);
        }

        public async Task<OperationResult<List<ClaimFormalityModel>>> GetPublicClaimsAvailableAsync(CancellationToken ct)
        {
            var response = await _claimService.GetPublicClaimsAvailableAsync(ct);
            return HandleResponse(response);
        }

        /// <summary>
        /// Submission results are checked the same way: a rejection from the service is thrown, so
        /// callers handling a failed claim must catch exceptions rather than test IsSuccess.
        /// </summary>
        public async Task<OperationResult<ClaimResponseModel>> PostAddClaimAsync(CancellationToken ct, ClaimRequestModel claimRequestModel)
        {
            var response = await _claimService.PostAddClaimAsync(ct, claimRequestModel);
            return HandleResponse(response);
        }

        public async Task<OperationResult<ClaimResponseModel>> PostAddPublicClaimAsync(CancellationToken ct, PublicClaimRequestModel claimRequestModel)
        {
            var response = await _claimService.PostAddPublicClaimAsync(ct, claimRequestModel);
            return HandleResponse(response);
        }
    }
}
