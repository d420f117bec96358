/*
 * Contract for claims: per-unit lookup and submission, their public counterparts, the list of
 * available claim formalities for each side, and the detail of a single public claim.
 */
using RennoVik.App.Domain.Claims;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Claim.Interfaces
{
    public interface IClaimRepository
    {
        /// <summary>
        /// unit is a string identifier here, while the public methods take no unit at all.
        /// </summary>
        Task<OperationResult<ClaimContainerModel>> GetClaimsAsync(CancellationToken ct, string unit);
        Task<OperationResult<List<ClaimFormalityModel>>> GetClaimsAvailableAsync(CancellationToken ct);
        Task<OperationResult<ClaimResponseModel>> PostAddClaimAsync(CancellationToken ct, ClaimRequestModel claimRequestModel);
        Task<OperationResult<ClaimResponseModel>> PostAddPublicClaimAsync(CancellationToken ct, PublicClaimRequestModel claimRequestModel);
        Task<OperationResult<List<ClaimFormalityModel>>> GetPublicClaimsAvailableAsync(CancellationToken ct);
        Task<OperationResult<PublicClaimModel>> GetPublicClaimDetailAsync(CancellationToken ct, PublicClaimDetailRequestModel claimRequestModel);
        Task<OperationResult<ClaimContainerModel>> GetPublicClaimsAsync(CancellationToken ct);
    }
}
