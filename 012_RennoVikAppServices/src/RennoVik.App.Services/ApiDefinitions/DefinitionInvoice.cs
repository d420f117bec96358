/*
 * Refit interface for invoice downloads. The methods return HttpResponseMessage, so the caller
 * gets the raw response and must check its status and read the file content itself.
 */
using Refit;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface IInvoiceApiDefinition
    {
        /// <summary>
        /// {invoice} selects one invoice, while the other two routes take a unit and fetch that
        /// unit's last invoice.
        /// </summary>
        [Get("/api/invoice/{invoice}/pdf")]
        Task<HttpResponseMessage> DownloadInvoicePdf(CancellationToken ct, string invoice);

        [Get("/api/invoice/{unit}/last/pdf")]
        Task<HttpResponseMessage> DownloadLastInvoicePdf(CancellationToken ct, string unit);

        [Get("/api/invoice/{unit}/last/png")]
        Task<HttpResponseMessage> DownloadLastInvoicePng(CancellationToken ct, string unit);
    }
}
