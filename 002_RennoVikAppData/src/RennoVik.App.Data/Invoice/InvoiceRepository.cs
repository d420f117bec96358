/*
 * Downloads invoice documents as CustomFile objects. Each method asks the invoice service for an
 * HTTP response and turns a failed status into an exception. Otherwise it copies the body bytes,
 * plus the file name and media type from the content headers. The three methods differ only in the
 * service call they make and in whether they take an invoice or a unit identifier.
 */
using RennoVik.Api.Internal.Entities;
using RennoVik.App.Data.Base;
using RennoVik.App.Data.Invoice.Interface;
using RennoVik.App.Domain.Common;
using RennoVik.App.Services.Invoice.Interfaces;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Invoice
{
    public class InvoiceRepository : BaseRepository, IInvoiceRepository
    {
        IInvoiceService _invoiceService;
        public InvoiceRepository(IInvoiceService invoiceService)
        {
            _invoiceService = invoiceService;
        }

        public async Task<CustomFile> DownloadInvoicePdfAsync(CancellationToken ct, string invoice)
        {
            var response = await _invoiceService.DownloadInvoicePdfAsync(ct, invoice);
            // The status is checked before the body is read, so an error body is never returned as
            // a file. A 404 becomes FileNotFoundException and any other failure a plain Exception,
            // both carrying the reason phrase, so callers can tell a missing document from other
            // errors.
            if (!response.IsSuccessStatusCode)
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new FileNotFoundException(response.ReasonPhrase);
                }
                throw new Exception(response.ReasonPhrase);
            }

            var bytes = await response.Content.ReadAsByteArrayAsync();

            // The response must carry Content-Disposition and Content-Type headers, because both
            // are read here directly with no null check.
            var file = new CustomFile()
            {
                FileName = response.Content.Headers.ContentDisposition.FileName,
                ContentType = response.Content.Headers.ContentType.MediaType,
                Content = bytes
            };

            return file;
        }

        /// <summary>
        /// Same flow as the invoice download, but keyed by unit, returning that unit's last invoice
        /// as a PDF.
        /// </summary>
        public async Task<CustomFile> DownloadLastInvoicePdfAsync(CancellationToken ct, string unit)
        {
            var response = await _invoiceService.DownloadLastInvoicePdfAsync(ct, unit);
            if (!response.IsSuccessStatusCode)
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new FileNotFoundException(response.ReasonPhrase);
                }
                throw new Exception(response.ReasonPhrase);
            }

            var bytes = await response.Content.ReadAsByteArrayAsync();

            var file = new CustomFile()
            {
                FileName = response.Content.Headers.ContentDisposition.FileName,
                ContentType = response.Content.Headers.ContentType.MediaType,
                Content = bytes
            };

            return file;
        }

        /// <summary>
        /// Same flow again for the PNG form; the media type still comes from the response header,
        /// not from the method name.
        /// </summary>
        public async Task<CustomFile> DownloadLastInvoicePngAsync(CancellationToken ct, string unit)
        {
            var response = await _invoiceService.DownloadLastInvoicePngAsync(ct, unit);
            if (!response.IsSuccessStatusCode)
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new FileNotFoundException(response.ReasonPhrase);
                }
                throw new Exception(response.ReasonPhrase);
            }

            var bytes = await response.Content.ReadAsByteArrayAsync();

            var file = new CustomFile()
            {
                FileName = response.Content.Headers.ContentDisposition.FileName,
                ContentType = response.Content.Headers.ContentType.MediaType,
                Content = bytes
            };

            return file;
        }
    }
}
