/*
 * Refit interface for the claim endpoints, in two groups. Routes under /api/claim act for a unit
 * of the caller. Routes under /api/claim/public add, list and detail claims through separate
 * public models.
 */
using RennoVik.App.Domain.Claims;
using BRILATIA.Framework.Libreria.Comun;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface IClaimApiDefinition
    {
        /// <summary>
        /// The {unit} route segment is filled from the unit string, so a unit id becomes part of
        /// the path.
        /// </summary>
        [Get("/api/claim/{unit}/claims")]
        Task<OperationResult<ClaimContainerModel>> GetClaims(CancellationToken ct, string unit);

        [Get("/api/claim/available")]
        Task<OperationResult<List<ClaimFormalityModel>>> GetClaimsAvailable(CancellationToken ct);

        [Post("/api/claim/add")]
        Task<OperationResult<ClaimResponseModel>> PostAddClaim(CancellationToken ct, ClaimRequestModel claimRequestModel);


        [Post("/api/claim/public/add")]
        Task<OperationResult<ClaimResponseModel>> PostAddPublicClaim(CancellationToken ct, PublicClaimRequestModel claimRequestModel);

        [Get("/api/claim/public/available")]
        Task<OperationResult<List<ClaimFormalityModel>>> GetPublicClaimsAvailable(CancellationToken ct);

        /// <summary>
        /// Despite its Get name this is a POST, so the lookup goes by a request model and not by a
        /// value in the route.
        /// </summary>
        [Post("/api/claim/public/detail")]
        Task<OperationResult<PublicClaimModel>> GetPublicClaimDetail(CancellationToken ct, PublicClaimDetailRequestModel claimRequestModel);

        [Get("/api/claim/public/list")]
        Task<OperationResult<ClaimContainerModel>> GetPublicClaims(CancellationToken ct);
    }
}
