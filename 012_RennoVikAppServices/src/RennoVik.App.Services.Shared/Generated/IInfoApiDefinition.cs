/*
 * Implements the information interface as a Refit client. It offers four token-only calls: terms
 * text, out-of-service status, API version and latest app configuration. Each call wraps the
 * CancellationToken in a one-element array and looks up the request function by method name. It
 * then runs that function on Client and casts the result to its Task type. GetTerms returns a
 * plain string task, while the other three return OperationResult wrappers.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::RennoVik.Api.Internal.Entities;
    using global::BRILATIA.Framework.Libreria.Comun;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsIInfoApiDefinition : global::RennoVik.App.Services.ApiDefinitions.IInfoApiDefinition
    {
        /// <summary>
        /// This builder is shared by all four operations. They all have the same single
        /// CancellationToken parameter, so each lookup key differs only in its name string.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsIInfoApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // The constructor stores its arguments and does nothing else; nothing is sent until a
            // method is called.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<string> GetTerms(CancellationToken ct)
        {
            // The array holds only the token, because the interface method takes no other
            // parameters.
            var arguments = new object[] { ct };
            // With a Task<string> return type, Refit hands back the response body as text instead
            // of deserializing it. The cast must therefore name Task<string>, not an
            // OperationResult.
            return ((Task<string>)requestBuilder.BuildRestResultFuncForMethod("GetTerms", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Api.Internal.Entities.OutOfServiceResponse>> GetOutOfService(CancellationToken ct)
        {
            // The out-of-service data comes back wrapped in OperationResult, so callers unwrap it
            // the same way as the other result-returning calls.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Api.Internal.Entities.OutOfServiceResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetOutOfService", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<string>> GetApiVersion(CancellationToken ct)
        {
            // This call returns OperationResult of string, whereas GetTerms returns a bare string
            // task, so the two string-returning calls differ in their cast.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<string>>)requestBuilder.BuildRestResultFuncForMethod("GetApiVersion", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Configuration.MobileConfig>> GetAppLastVersion(CancellationToken ct)
        {
            // The app configuration model comes back inside OperationResult; the call passes
            // nothing besides the token.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Configuration.MobileConfig>>)requestBuilder.BuildRestResultFuncForMethod("GetAppLastVersion", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<string> global::RennoVik.App.Services.ApiDefinitions.IInfoApiDefinition.GetTerms(CancellationToken ct)
        {
            // Explicit interface version of GetTerms, using the same key and the same raw-string
            // cast.
            var arguments = new object[] { ct };
            return ((Task<string>)requestBuilder.BuildRestResultFuncForMethod("GetTerms", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Api.Internal.Entities.OutOfServiceResponse>> global::RennoVik.App.Services.ApiDefinitions.IInfoApiDefinition.GetOutOfService(CancellationToken ct)
        {
            // Mirrors the public GetOutOfService for callers typed as the interface.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Api.Internal.Entities.OutOfServiceResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetOutOfService", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<string>> global::RennoVik.App.Services.ApiDefinitions.IInfoApiDefinition.GetApiVersion(CancellationToken ct)
        {
            // Repeats the GetApiVersion lookup, with the same OperationResult of string cast.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<string>>)requestBuilder.BuildRestResultFuncForMethod("GetApiVersion", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Configuration.MobileConfig>> global::RennoVik.App.Services.ApiDefinitions.IInfoApiDefinition.GetAppLastVersion(CancellationToken ct)
        {
            // Same key as the public GetAppLastVersion, so both entry points resolve to one
            // request function.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Configuration.MobileConfig>>)requestBuilder.BuildRestResultFuncForMethod("GetAppLastVersion", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }
    }
    }
}
