/*
 * Downloads invoice files: a single invoice as PDF, or the latest invoice of a unit as PDF or PNG.
 * Each download goes through the IInvoiceApiDefinition client from IAuthenticatedService.
 */
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.Invoice.Interfaces;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Invoice
{
    public class InvoiceService : IInvoiceService
    {
        IAuthenticatedService _apiService;
        public InvoiceService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        /// <summary>
        /// Returns the raw HttpResponseMessage without checking its status. The caller must inspect
        /// IsSuccessStatusCode, read the content and dispose the response.
        /// </summary>
        public async Task<HttpResponseMessage> DownloadInvoicePdfAsync(CancellationToken ct, string invoice)
        {
            return await this._apiService.GetRestService<IInvoiceApiDefinition>().DownloadInvoicePdf(ct, invoice);
        }

        public async Task<HttpResponseMessage> DownloadLastInvoicePdfAsync(CancellationToken ct, string unit)
        {
            // Takes a unit identifier, not an invoice number.
            return await this._apiService.GetRestService<IInvoiceApiDefinition>().DownloadLastInvoicePdf(ct, unit);
        }

        public async Task<HttpResponseMessage> DownloadLastInvoicePngAsync(CancellationToken ct, string unit)
        {
            return await this._apiService.GetRestService<IInvoiceApiDefinition>().DownloadLastInvoicePng(ct, unit);
        }
    }
}
