/*
 * Implements the client-account interface as a Refit client. It covers unit listings, registration
 * and updates, lookups by user name or id, service status, password reset requests and client
 * deletion. Every method follows one path: build an object array in the interface's parameter
 * order, fetch the request function from IRequestBuilder by name and parameter types, call it with
 * Client, and cast the result to the declared Task type. Each operation exists twice, as a public
 * method and as an explicit interface implementation with an identical body.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::RennoVik.Core.Entities;
    using global::RennoVik.Core.Entities.Filters;
    using global::RennoVik.Core.Entities.Usuario;
    using global::BRILATIA.Framework.Libreria.Comun;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsIClientApiDefinition : global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition
    {
        /// <summary>
        /// This is the shared request builder. Its lookup is keyed by the method name string
        /// together with the exact parameter Type array that each body passes.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsIClientApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // The constructor only stores its arguments, with no validation. Every request in this
            // class goes through the same HttpClient.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.PagedResult<Unit>> GetMyUnits(CancellationToken ct)
        {
            // The result is a PagedResult rather than an OperationResult. The cast must name that
            // same wrapper, or it throws InvalidCastException.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.PagedResult<Unit>>)requestBuilder.BuildRestResultFuncForMethod("GetMyUnits", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.PagedResult<Unit>> GetMyUnitsFiltered(CancellationToken ct, ClientUnitFilter filter)
        {
            // The filter object sits at index 1, and ClientUnitFilter is part of the key. This
            // keeps the filtered request separate from GetMyUnits, which takes only the token.
            var arguments = new object[] { ct, filter };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.PagedResult<Unit>>)requestBuilder.BuildRestResultFuncForMethod("GetMyUnitsFiltered", new Type[] { typeof(CancellationToken), typeof(ClientUnitFilter) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> PostRegistration(CancellationToken ct, ClientModel clientModel)
        {
            // Registration and PostUpdate take the same ClientModel type and return the same type.
            // Only the name strings keep their keys apart.
            var arguments = new object[] { ct, clientModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostRegistration", new Type[] { typeof(CancellationToken), typeof(ClientModel) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> PostUpdate(CancellationToken ct, ClientModel clientModel)
        {
            // The model is at index 1, matching the second interface parameter.
            var arguments = new object[] { ct, clientModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostUpdate", new Type[] { typeof(CancellationToken), typeof(ClientModel) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Client>> GetByUserName(CancellationToken ct, string username)
        {
            // The user name string is at index 1. GetByUserId returns the same Client type but is
            // keyed on an int parameter instead.
            var arguments = new object[] { ct, username };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Client>>)requestBuilder.BuildRestResultFuncForMethod("GetByUserName", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Client>> GetByUserId(CancellationToken ct, int userid)
        {
            // The int user id is boxed into the object array. A value of 7, for example, is stored
            // as a boxed Int32, and typeof(int) in the key has to match the interface parameter
            // exactly; typeof(long) would not select the method.
            var arguments = new object[] { ct, userid };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Client>>)requestBuilder.BuildRestResultFuncForMethod("GetByUserId", new Type[] { typeof(CancellationToken), typeof(int) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.ServiceStatusModel>> GetServicesStatus(CancellationToken ct)
        {
            // Only the CancellationToken is passed; the status model comes back inside an
            // OperationResult.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.ServiceStatusModel>>)requestBuilder.BuildRestResultFuncForMethod("GetServicesStatus", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.ResponseGeneric>> RequestPasswordReset(CancellationToken ct, string userEmail)
        {
            // This call returns OperationResult of ResponseGeneric, while its neighbours use
            // RespuestaGenerica. The cast has to name the same type the interface method declares.
            var arguments = new object[] { ct, userEmail };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.ResponseGeneric>>)requestBuilder.BuildRestResultFuncForMethod("RequestPasswordReset", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> DeleteClient(CancellationToken ct, OperationRequest<string> operationRequest)
        {
            // The key uses the closed generic type OperationRequest<string>, so a different type
            // argument on the interface would not match this lookup.
            var arguments = new object[] { ct, operationRequest };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("DeleteClient", new Type[] { typeof(CancellationToken), typeof(OperationRequest<string>) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.PagedResult<Unit>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.GetMyUnits(CancellationToken ct)
        {
            // This explicit body repeats the public GetMyUnits key, so interface callers get the
            // same paged result.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.PagedResult<Unit>>)requestBuilder.BuildRestResultFuncForMethod("GetMyUnits", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.PagedResult<Unit>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.GetMyUnitsFiltered(CancellationToken ct, ClientUnitFilter filter)
        {
            // Mirrors the public GetMyUnitsFiltered, with the filter at index 1.
            var arguments = new object[] { ct, filter };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.PagedResult<Unit>>)requestBuilder.BuildRestResultFuncForMethod("GetMyUnitsFiltered", new Type[] { typeof(CancellationToken), typeof(ClientUnitFilter) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.PostRegistration(CancellationToken ct, ClientModel clientModel)
        {
            // Same key as the public PostRegistration. An edit to one body needs the same edit in
            // the other.
            var arguments = new object[] { ct, clientModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostRegistration", new Type[] { typeof(CancellationToken), typeof(ClientModel) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.PostUpdate(CancellationToken ct, ClientModel clientModel)
        {
            // Mirrors the public PostUpdate for callers typed as the interface.
            var arguments = new object[] { ct, clientModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostUpdate", new Type[] { typeof(CancellationToken), typeof(ClientModel) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Client>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.GetByUserName(CancellationToken ct, string username)
        {
            // Repeats the GetByUserName lookup with the user name at index 1.
            var arguments = new object[] { ct, username };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Client>>)requestBuilder.BuildRestResultFuncForMethod("GetByUserName", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Client>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.GetByUserId(CancellationToken ct, int userid)
        {
            // Repeats the GetByUserId lookup. The boxed int and typeof(int) must stay paired here
            // as well.
            var arguments = new object[] { ct, userid };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Client>>)requestBuilder.BuildRestResultFuncForMethod("GetByUserId", new Type[] { typeof(CancellationToken), typeof(int) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.ServiceStatusModel>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.GetServicesStatus(CancellationToken ct)
        {
            // Same single-token argument array and key as the public GetServicesStatus.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.ServiceStatusModel>>)requestBuilder.BuildRestResultFuncForMethod("GetServicesStatus", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.ResponseGeneric>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.RequestPasswordReset(CancellationToken ct, string userEmail)
        {
            // Mirrors RequestPasswordReset, including the ResponseGeneric result type in the cast.
            var arguments = new object[] { ct, userEmail };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.ResponseGeneric>>)requestBuilder.BuildRestResultFuncForMethod("RequestPasswordReset", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IClientApiDefinition.DeleteClient(CancellationToken ct, OperationRequest<string> operationRequest)
        {
            // Repeats the DeleteClient key with the closed OperationRequest<string> type.
            var arguments = new object[] { ct, operationRequest };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("DeleteClient", new Type[] { typeof(CancellationToken), typeof(OperationRequest<string>) })(Client, arguments));
        }
    }
    }
}
