/*
 * Implements the invoice interface as a Refit client for three download calls. Each call takes a
 * CancellationToken and one string, an invoice or a unit, and packs them into a two-slot array. It
 * resolves the request function from IRequestBuilder by name and types, then runs it on Client.
 * Every call returns the raw HttpResponseMessage, so body handling is left to the caller.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsIInvoiceApiDefinition : global::RennoVik.App.Services.ApiDefinitions.IInvoiceApiDefinition
    {
        /// <summary>
        /// All three downloads share this builder. They have the same (CancellationToken, string)
        /// signature, so their name strings alone tell their keys apart.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsIInvoiceApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // The constructor stores the HttpClient that every download request goes out through.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<System.Net.Http.HttpResponseMessage> DownloadInvoicePdf(CancellationToken ct, string invoice)
        {
            // With HttpResponseMessage as the return type, Refit returns the response without
            // deserializing it, and the caller is responsible for reading and disposing it.
            var arguments = new object[] { ct, invoice };
            return ((Task<System.Net.Http.HttpResponseMessage>)requestBuilder.BuildRestResultFuncForMethod("DownloadInvoicePdf", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<System.Net.Http.HttpResponseMessage> DownloadLastInvoicePdf(CancellationToken ct, string unit)
        {
            // Takes a unit string at index 1 rather than an invoice; only the name separates this
            // lookup from DownloadLastInvoicePng.
            var arguments = new object[] { ct, unit };
            return ((Task<System.Net.Http.HttpResponseMessage>)requestBuilder.BuildRestResultFuncForMethod("DownloadLastInvoicePdf", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<System.Net.Http.HttpResponseMessage> DownloadLastInvoicePng(CancellationToken ct, string unit)
        {
            // Same argument layout and response type as DownloadLastInvoicePdf, but it is a
            // separate request keyed by DownloadLastInvoicePng.
            var arguments = new object[] { ct, unit };
            return ((Task<System.Net.Http.HttpResponseMessage>)requestBuilder.BuildRestResultFuncForMethod("DownloadLastInvoicePng", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<System.Net.Http.HttpResponseMessage> global::RennoVik.App.Services.ApiDefinitions.IInvoiceApiDefinition.DownloadInvoicePdf(CancellationToken ct, string invoice)
        {
            // Explicit interface body with the same key as the public DownloadInvoicePdf, so the
            // caller still owns the returned response.
            var arguments = new object[] { ct, invoice };
            return ((Task<System.Net.Http.HttpResponseMessage>)requestBuilder.BuildRestResultFuncForMethod("DownloadInvoicePdf", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<System.Net.Http.HttpResponseMessage> global::RennoVik.App.Services.ApiDefinitions.IInvoiceApiDefinition.DownloadLastInvoicePdf(CancellationToken ct, string unit)
        {
            // Mirrors the public DownloadLastInvoicePdf, with the unit at index 1.
            var arguments = new object[] { ct, unit };
            return ((Task<System.Net.Http.HttpResponseMessage>)requestBuilder.BuildRestResultFuncForMethod("DownloadLastInvoicePdf", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<System.Net.Http.HttpResponseMessage> global::RennoVik.App.Services.ApiDefinitions.IInvoiceApiDefinition.DownloadLastInvoicePng(CancellationToken ct, string unit)
        {
            // Repeats the DownloadLastInvoicePng lookup for callers typed as the interface.
            var arguments = new object[] { ct, unit };
            return ((Task<System.Net.Http.HttpResponseMessage>)requestBuilder.BuildRestResultFuncForMethod("DownloadLastInvoicePng", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }
    }
    }
}
