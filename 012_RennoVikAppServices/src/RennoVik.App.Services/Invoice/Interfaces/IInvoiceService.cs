/*
 * Contract for invoice files, passing on the raw HttpResponseMessage for a single invoice's PDF or
 * a unit's last invoice as PDF or PNG.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Invoice.Interfaces
{
    public interface IInvoiceService
    {
        Task<HttpResponseMessage> DownloadInvoicePdfAsync(CancellationToken ct, string invoice);
        Task<HttpResponseMessage> DownloadLastInvoicePdfAsync(CancellationToken ct, string unit);

        Task<HttpResponseMessage> DownloadLastInvoicePngAsync(CancellationToken ct, string unit);
    }
}
