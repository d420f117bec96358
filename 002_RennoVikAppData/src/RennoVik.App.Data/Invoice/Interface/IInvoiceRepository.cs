/*
 * Contract for downloading invoices as CustomFile: one by invoice identifier, or the last one for
 * a unit as PDF or PNG.
 */
using RennoVik.App.Domain.Common;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Invoice.Interface
{
    public interface IInvoiceRepository
    {
        Task<CustomFile> DownloadInvoicePdfAsync(CancellationToken ct, string invoice);
        Task<CustomFile> DownloadLastInvoicePdfAsync(CancellationToken ct, string unit);
        Task<CustomFile> DownloadLastInvoicePngAsync(CancellationToken ct, string unit);
    }
}
