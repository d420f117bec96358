/*
 * Implements the authentication interface as a Refit client with a single operation. The call
 * packs its arguments into an object array, resolves a request function through IRequestBuilder by
 * method name and parameter types, and runs that function on the stored HttpClient. The result is
 * a task wrapping the token data as the declared OperationResult type.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::RennoVik.Core.Entities.DTOs;
    using global::BRILATIA.Framework.Libreria.Comun;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsIAuthApiDefinition : global::RennoVik.App.Services.ApiDefinitions.IAuthApiDefinition
    {
        /// <summary>
        /// This builder is the only route to an HTTP request in this class; the class keeps no
        /// other state besides Client.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsIAuthApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // The constructor performs no validation, so a null client or builder only shows up
            // when LoginWithExternalToken runs.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.DTOs.TokenDTO>> LoginWithExternalToken(CancellationToken ct, LoginExternalModelDTO loginModel)
        {
            // The login model sits at index 1 because it is the second parameter of the interface
            // method; swapping the slots would bind the wrong values.
            var arguments = new object[] { ct, loginModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.DTOs.TokenDTO>>)requestBuilder.BuildRestResultFuncForMethod("LoginWithExternalToken", new Type[] { typeof(CancellationToken), typeof(LoginExternalModelDTO) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.DTOs.TokenDTO>> global::RennoVik.App.Services.ApiDefinitions.IAuthApiDefinition.LoginWithExternalToken(CancellationToken ct, LoginExternalModelDTO loginModel)
        {
            // The explicit interface body builds the same key as the public one, so a caller typed
            // as the interface gets identical behaviour.
            var arguments = new object[] { ct, loginModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.DTOs.TokenDTO>>)requestBuilder.BuildRestResultFuncForMethod("LoginWithExternalToken", new Type[] { typeof(CancellationToken), typeof(LoginExternalModelDTO) })(Client, arguments));
        }
    }
    }
}
