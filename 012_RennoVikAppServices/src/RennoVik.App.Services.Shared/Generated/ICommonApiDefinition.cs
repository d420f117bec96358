/*
 * Implements the common-data interface as a Refit client with two token-only lookups, one for
 * phone types and one for card networks. Each call wraps the CancellationToken in a one-element
 * array, resolves the request function from IRequestBuilder by name, invokes it on Client, and
 * casts the result to a task of OperationResult wrapping a list.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::RennoVik.Core.Entities;
    using global::BRILATIA.Framework.Libreria.Comun;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsICommonApiDefinition : global::RennoVik.App.Services.ApiDefinitions.ICommonApiDefinition
    {
        /// <summary>
        /// Both lookups share this builder. Because both methods take only a CancellationToken,
        /// their Type arrays are identical and the name string is the sole difference between their
        /// keys.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsICommonApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // Only stores the two arguments. The HttpClient here is the one every request in this
            // class goes through.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.PhoneType>>> GetPhoneTypes(CancellationToken ct)
        {
            // The returned list is wrapped in OperationResult, and the cast names that full
            // generic type, so the interface return type must match exactly.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.PhoneType>>>)requestBuilder.BuildRestResultFuncForMethod("GetPhoneTypes", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.CreditCardNetwork>>> GetCreditCardNetwork(CancellationToken ct)
        {
            // Same single-token shape as GetPhoneTypes. It resolves separately only because of the
            // GetCreditCardNetwork name string.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.CreditCardNetwork>>>)requestBuilder.BuildRestResultFuncForMethod("GetCreditCardNetwork", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.PhoneType>>> global::RennoVik.App.Services.ApiDefinitions.ICommonApiDefinition.GetPhoneTypes(CancellationToken ct)
        {
            // Interface callers reach this explicit body. It uses the same key as the public
            // GetPhoneTypes and so yields the same task type.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.PhoneType>>>)requestBuilder.BuildRestResultFuncForMethod("GetPhoneTypes", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.CreditCardNetwork>>> global::RennoVik.App.Services.ApiDefinitions.ICommonApiDefinition.GetCreditCardNetwork(CancellationToken ct)
        {
            // Mirrors the public GetCreditCardNetwork; a change to the list element type has to be
            // applied to both casts.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.CreditCardNetwork>>>)requestBuilder.BuildRestResultFuncForMethod("GetCreditCardNetwork", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }
    }
    }
}
