/*
 * Fetches the latest invoice for a unit as a PNG, caches it in the app cache directory and returns
 * the local path so the caller can display it. The path is the only sign of success: every failure
 * returns an empty string. Anything other than cancellation also files a Crashes report and shows
 * an alert, so callers should test for empty before loading the image.
 */
using Acr.UserDialogs;
using RennoVik.App.Data.Invoice.Interface;
using Microsoft.AppCenter.Crashes;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RennoVik.App.UseCases.Invoice
{
    public class DownloadLastInvoicePng
    {
        private IInvoiceRepository _invoiceRepository;
        private IUserDialogs _userDialogs;

        public DownloadLastInvoicePng(
            IInvoiceRepository invoiceRepository,
            IUserDialogs userDialogs)
        {
            _userDialogs = userDialogs;
            _invoiceRepository = invoiceRepository;
        }

        public async Task<string> Invoke(CancellationToken ct, string unit)
        {
            try
            {
                var file = await _invoiceRepository.DownloadLastInvoicePngAsync(ct, unit);
                // The cache directory is used rather than the documents folder, and the file is
                // not opened here; the caller decides what to do with the path.
                var documentsPath = Path.Combine(FileSystem.CacheDirectory, file.FileName);
                // An existing file with this name is reused without rewriting, so the returned
                // path may point to an earlier copy.
                if (!File.Exists(documentsPath))
                {
                    await File.WriteAllBytesAsync(documentsPath, file.Content);
                }
                return documentsPath;
            }
            catch (TaskCanceledException tce)
            {
                // Cancellation produces no alert and no report, only the empty path.
                return string.Empty;
            }
            catch (FileNotFoundException fnf)
            {
                // A FileNotFoundException is shown as an untitled up-to-date notice rather than a
                // download error, yet it is still tracked. Placing this catch before the general
                // one is what selects this message.
                Crashes.TrackError(fnf);
                AlertConfig alterConfig = new AlertConfig()
                {
                    OkText = "Aceptar",
                    Message = "Su unidad está al día",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };
                await _userDialogs.AlertAsync(alterConfig);
                return string.Empty;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                AlertConfig alterConfig = new AlertConfig()
                {
                    Title = "Ha ocurrido un problema",
                    OkText = "Aceptar",
                    Message = "No se pudo descargar el archivo. Intente de nuevo mas tarde.",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };
                await _userDialogs.AlertAsync(alterConfig);
                return string.Empty;
            }
        }
    }
}
