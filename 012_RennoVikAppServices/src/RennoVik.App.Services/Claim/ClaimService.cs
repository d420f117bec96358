/*
 * Claims facade: every method gets the Refit claims API from IAuthenticatedService and returns its
 * OperationResult unchanged, so errors and status come from the API layer. Methods come in pairs,
 * an authenticated form and a "Public" form with its own endpoint and request model, and all of
 * them share the HTTP client and bearer header that the authenticated service holds.
 */
using RennoVik.App.Domain.Claims;
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Claim.Interfaces;
using RennoVik.App.Services.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Claim
{
    public class ClaimService : IClaimService
    {
        IAuthenticatedService _apiService;
        public ClaimService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        /// <summary>
        /// The unit string is passed through unchanged to the claims endpoint; no checking happens
        /// here.
        /// </summary>
        public async Task<OperationResult<ClaimContainerModel>> GetClaimsAsync(CancellationToken ct, string unit)
        {
            return await this._apiService.GetRestService<IClaimApiDefinition>().GetClaims(ct, unit);
        }

        public async Task<OperationResult<List<ClaimFormalityModel>>> GetClaimsAvailableAsync(CancellationToken ct)
        {
            return await this._apiService.GetRestService<IClaimApiDefinition>().GetClaimsAvailable(ct);
        }

        /// <summary>
        /// The public detail lookup takes its own request model instead of an id, as the public
        /// endpoint requires.
        /// </summary>
        public async Task<OperationResult<PublicClaimModel>> GetPublicClaimDetailAsync(CancellationToken ct, PublicClaimDetailRequestModel claimRequestModel)
        {
            return await this._apiService.GetRestService<IClaimApiDefinition>().GetPublicClaimDetail(ct, claimRequestModel);
        }

        public async Task<OperationResult<ClaimContainerModel>> GetPublicClaimsAsync(CancellationToken ct)
        {
            return await this._apiService.GetRestService<IClaimApiDefinition>().GetPublicClaims(ct);
        }

        public async Task<OperationResult<List<ClaimFormalityModel>>> GetPublicClaimsAvailableAsync(CancellationToken ct)
        {
            return await this._apiService.GetRestService<IClaimApiDefinition>().GetPublicClaimsAvailable(ct);
        }

        /// <summary>
        /// Posts the new claim and returns the server's ClaimResponseModel inside the
        /// OperationResult.
        /// </summary>
        public async Task<OperationResult<ClaimResponseModel>> PostAddClaimAsync(CancellationToken ct, ClaimRequestModel claimRequestModel)
        {
            return await this._apiService.GetRestService<IClaimApiDefinition>().PostAddClaim(ct, claimRequestModel);
        }
        
        /// <summary>
        /// Public counterpart of PostAddClaimAsync, using PublicClaimRequestModel and the public
        /// add endpoint.
        /// </summary>
        public async Task<OperationResult<ClaimResponseModel>> PostAddPublicClaimAsync(CancellationToken ct, PublicClaimRequestModel claimRequestModel)
        {
            return await this._apiService.GetRestService<IClaimApiDefinition>().PostAddPublicClaim(ct, claimRequestModel);
        }
    }
}
