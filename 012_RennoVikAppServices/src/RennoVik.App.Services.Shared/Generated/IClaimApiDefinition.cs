/*
 * Implements the claims interface as a Refit client. Each method boxes its arguments into an
 * object array ordered like the interface parameters. It asks IRequestBuilder for the request
 * function matching the method name and Type array, invokes it with the shared HttpClient, and
 * casts the result to the method's Task type. Public and explicit interface bodies are duplicated
 * pairwise, so any change to a lookup key has to be made in both places.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::RennoVik.App.Domain.Claims;
    using global::BRILATIA.Framework.Libreria.Comun;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsIClaimApiDefinition : global::RennoVik.App.Services.ApiDefinitions.IClaimApiDefinition
    {
        /// <summary>
        /// The request builder is shared by all fourteen bodies below; each body supplies its own
        /// method name and parameter types, which act as the key into it.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsIClaimApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // Client stays fixed for the object's lifetime, and every claim request goes out
            // through this one HttpClient.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimContainerModel>> GetClaims(CancellationToken ct, string unit)
        {
            // The unit string is placed at index 1; GetClaims and GetPublicClaims return the same
            // container type but differ in both name and parameter list, so they never share a
            // request function.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimContainerModel>>)requestBuilder.BuildRestResultFuncForMethod("GetClaims", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.Claims.ClaimFormalityModel>>> GetClaimsAvailable(CancellationToken ct)
        {
            // This request function receives a one-element array holding only the
            // CancellationToken, so the request carries no caller data apart from that token.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.Claims.ClaimFormalityModel>>>)requestBuilder.BuildRestResultFuncForMethod("GetClaimsAvailable", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimResponseModel>> PostAddClaim(CancellationToken ct, ClaimRequestModel claimRequestModel)
        {
            // The request model is at index 1; its type, ClaimRequestModel, is part of the lookup
            // key alongside the name.
            var arguments = new object[] { ct, claimRequestModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimResponseModel>>)requestBuilder.BuildRestResultFuncForMethod("PostAddClaim", new Type[] { typeof(CancellationToken), typeof(ClaimRequestModel) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimResponseModel>> PostAddPublicClaim(CancellationToken ct, PublicClaimRequestModel claimRequestModel)
        {
            // This body returns the same response type as PostAddClaim but is keyed by
            // PostAddPublicClaim with PublicClaimRequestModel, so the two requests are defined
            // separately on the interface.
            var arguments = new object[] { ct, claimRequestModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimResponseModel>>)requestBuilder.BuildRestResultFuncForMethod("PostAddPublicClaim", new Type[] { typeof(CancellationToken), typeof(PublicClaimRequestModel) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.Claims.ClaimFormalityModel>>> GetPublicClaimsAvailable(CancellationToken ct)
        {
            // The signature matches GetClaimsAvailable except for the name, and the name string
            // alone is what tells the two lookups apart.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.Claims.ClaimFormalityModel>>>)requestBuilder.BuildRestResultFuncForMethod("GetPublicClaimsAvailable", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.PublicClaimModel>> GetPublicClaimDetail(CancellationToken ct, PublicClaimDetailRequestModel claimRequestModel)
        {
            // The detail request is passed as a whole model at index 1, and its
            // PublicClaimDetailRequestModel type must match the interface parameter for the lookup
            // to succeed.
            var arguments = new object[] { ct, claimRequestModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.PublicClaimModel>>)requestBuilder.BuildRestResultFuncForMethod("GetPublicClaimDetail", new Type[] { typeof(CancellationToken), typeof(PublicClaimDetailRequestModel) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimContainerModel>> GetPublicClaims(CancellationToken ct)
        {
            // Only the token is passed; the result is the same container type that GetClaims
            // returns for a given unit.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimContainerModel>>)requestBuilder.BuildRestResultFuncForMethod("GetPublicClaims", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimContainerModel>> global::RennoVik.App.Services.ApiDefinitions.IClaimApiDefinition.GetClaims(CancellationToken ct, string unit)
        {
            // Interface callers reach this explicit body; it repeats the public GetClaims key, so
            // both entry points share one request function.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimContainerModel>>)requestBuilder.BuildRestResultFuncForMethod("GetClaims", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.Claims.ClaimFormalityModel>>> global::RennoVik.App.Services.ApiDefinitions.IClaimApiDefinition.GetClaimsAvailable(CancellationToken ct)
        {
            // Mirrors the public GetClaimsAvailable, with the same single-token argument array.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.Claims.ClaimFormalityModel>>>)requestBuilder.BuildRestResultFuncForMethod("GetClaimsAvailable", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimResponseModel>> global::RennoVik.App.Services.ApiDefinitions.IClaimApiDefinition.PostAddClaim(CancellationToken ct, ClaimRequestModel claimRequestModel)
        {
            // Same key as the public PostAddClaim; changing the request type in one body without
            // the other would make the two entry points resolve differently.
            var arguments = new object[] { ct, claimRequestModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimResponseModel>>)requestBuilder.BuildRestResultFuncForMethod("PostAddClaim", new Type[] { typeof(CancellationToken), typeof(ClaimRequestModel) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimResponseModel>> global::RennoVik.App.Services.ApiDefinitions.IClaimApiDefinition.PostAddPublicClaim(CancellationToken ct, PublicClaimRequestModel claimRequestModel)
        {
            // Repeats the public PostAddPublicClaim lookup for callers typed as the interface.
            var arguments = new object[] { ct, claimRequestModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimResponseModel>>)requestBuilder.BuildRestResultFuncForMethod("PostAddPublicClaim", new Type[] { typeof(CancellationToken), typeof(PublicClaimRequestModel) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.Claims.ClaimFormalityModel>>> global::RennoVik.App.Services.ApiDefinitions.IClaimApiDefinition.GetPublicClaimsAvailable(CancellationToken ct)
        {
            // Same name and single CancellationToken type as the public GetPublicClaimsAvailable.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.Claims.ClaimFormalityModel>>>)requestBuilder.BuildRestResultFuncForMethod("GetPublicClaimsAvailable", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.PublicClaimModel>> global::RennoVik.App.Services.ApiDefinitions.IClaimApiDefinition.GetPublicClaimDetail(CancellationToken ct, PublicClaimDetailRequestModel claimRequestModel)
        {
            // Mirrors the public GetPublicClaimDetail, including the model's position at index 1.
            var arguments = new object[] { ct, claimRequestModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.PublicClaimModel>>)requestBuilder.BuildRestResultFuncForMethod("GetPublicClaimDetail", new Type[] { typeof(CancellationToken), typeof(PublicClaimDetailRequestModel) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimContainerModel>> global::RennoVik.App.Services.ApiDefinitions.IClaimApiDefinition.GetPublicClaims(CancellationToken ct)
        {
            // Repeats the public GetPublicClaims lookup, so the class and the interface return the
            // same task.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Claims.ClaimContainerModel>>)requestBuilder.BuildRestResultFuncForMethod("GetPublicClaims", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }
    }
    }
}
