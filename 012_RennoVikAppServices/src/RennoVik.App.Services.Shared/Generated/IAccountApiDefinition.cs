/*
 * Implements the account interface as a Refit client. Each call packs its arguments into an object
 * array and asks the shared IRequestBuilder for the request function keyed by the interface
 * method's name and parameter types. It then runs that function against the HttpClient held in
 * Client and casts the returned object to the declared Task type. Every operation has two
 * identical bodies, a public method and an explicit interface implementation, so calls through the
 * class and calls through the interface reach the same request function.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::BRILATIA.Framework.Libreria.Comun;
    using global::BRILATIA.Framework.Membresia.Entidades.ViewModels;
    using global::RennoVik.Core.Entities.Usuario;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsIAccountApiDefinition : global::RennoVik.App.Services.ApiDefinitions.IAccountApiDefinition
    {
        /// <summary>
        /// Request builder supplied at construction and shared by every method here; given a method
        /// name and parameter types it returns a delegate that builds and sends the HTTP request.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsIAccountApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // Both values are stored without a null check; every call hands this same HttpClient
            // to the request function, so its configuration decides where and how each request is
            // sent.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> PostChangePassword(CancellationToken ct, ResetPasswordVm model)
        {
            // The array follows the interface method's parameter order, because the request
            // function maps values to parameters by position: index 0 holds the CancellationToken
            // and index 1 the reset model.
            var arguments = new object[] { ct, model };
            // The name string and the Type array together select the interface method, so a
            // renamed method or a changed parameter type on the interface has to be mirrored here;
            // a returned object of another Task type would throw InvalidCastException at this
            // cast.
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostChangePassword", new Type[] { typeof(CancellationToken), typeof(ResetPasswordVm) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Membresia.Entidades.ViewModels.ResetPasswordVm>> GetChangePasswordVerifytokenAsync(CancellationToken ct, string guid)
        {
            // The string travels at index 1, while Refit uses the CancellationToken argument to
            // cancel the call rather than sending it as request data.
            var arguments = new object[] { ct, guid };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Membresia.Entidades.ViewModels.ResetPasswordVm>>)requestBuilder.BuildRestResultFuncForMethod("GetChangePasswordVerifytokenAsync", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> PostChangeNewPassword(CancellationToken ct, ChangePasswordModel changePasswordModel)
        {
            // This call uses the same two-slot layout as PostChangePassword, but its key pairs the
            // name PostChangeNewPassword with ChangePasswordModel, so the two password calls
            // resolve to different request functions.
            var arguments = new object[] { ct, changePasswordModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostChangeNewPassword", new Type[] { typeof(CancellationToken), typeof(ChangePasswordModel) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IAccountApiDefinition.PostChangePassword(CancellationToken ct, ResetPasswordVm model)
        {
            // Callers holding the interface land in this explicit implementation rather than the
            // public method above; both bodies build the same key and therefore reach the same
            // request function.
            var arguments = new object[] { ct, model };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostChangePassword", new Type[] { typeof(CancellationToken), typeof(ResetPasswordVm) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Membresia.Entidades.ViewModels.ResetPasswordVm>> global::RennoVik.App.Services.ApiDefinitions.IAccountApiDefinition.GetChangePasswordVerifytokenAsync(CancellationToken ct, string guid)
        {
            // Mirrors the public GetChangePasswordVerifytokenAsync; an edit to one body must be
            // copied to the other, or class callers and interface callers will behave differently.
            var arguments = new object[] { ct, guid };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Membresia.Entidades.ViewModels.ResetPasswordVm>>)requestBuilder.BuildRestResultFuncForMethod("GetChangePasswordVerifytokenAsync", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IAccountApiDefinition.PostChangeNewPassword(CancellationToken ct, ChangePasswordModel changePasswordModel)
        {
            // The key matches the public PostChangeNewPassword exactly, so both entry points share
            // one cached request definition.
            var arguments = new object[] { ct, changePasswordModel };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostChangeNewPassword", new Type[] { typeof(CancellationToken), typeof(ChangePasswordModel) })(Client, arguments));
        }
    }
    }
}
