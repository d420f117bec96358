/*
 * Fetches the latest invoice PDF for a unit, writes it to the personal documents folder unless a
 * file with that name is already there, then opens it with the platform launcher. Failures never
 * reach the caller. Cancellation is ignored, and a FileNotFoundException is logged to Crashes and
 * answered with an untitled alert saying the unit is up to date. Any other exception is logged and
 * shown as a retry-later alert.
 */
using Acr.UserDialogs;
using RennoVik.App.Data.Invoice.Interface;
using Microsoft.AppCenter.Crashes;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace RennoVik.App.UseCases.Invoice
{
    public class DownloadLastInvoicePdf
    {
        private IInvoiceRepository _invoiceRepository;
        private IUserDialogs _userDialogs;

        public DownloadLastInvoicePdf(
            IInvoiceRepository invoiceRepository,
            IUserDialogs userDialogs)
        {
            _userDialogs = userDialogs;
            _invoiceRepository = invoiceRepository;
        }

        public async Task Invoke(CancellationToken ct, string unit)
        {
            try
            {
                var file = await _invoiceRepository.DownloadLastInvoicePdfAsync(ct, unit);
                var path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                var documentsPath = Path.Combine(path, file.FileName);
                // Writing is skipped when the target already exists, so the stored copy is
                // reopened rather than replaced.
                if (!File.Exists(documentsPath))
                {
                    await File.WriteAllBytesAsync(documentsPath, file.Content);
                }

                await Launcher.OpenAsync(new OpenFileRequest
                {
                    File = new ReadOnlyFile(documentsPath)
                });
            }
            catch (TaskCanceledException tce)
            {

            }
            catch (FileNotFoundException fnf)
            {
                // This catch sits before the general one, so a missing file is shown as an
                // up-to-date unit instead of a download error. It is still tracked as an error.
                Crashes.TrackError(fnf);
                AlertConfig alterConfig = new AlertConfig()
                {
                    OkText = "Aceptar",
                    Message = "Su unidad está al día.",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };
                await _userDialogs.AlertAsync(alterConfig);
            }
            catch (Exception e)
            {
                // Every other failure, including errors from writing or opening the file, is
                // tracked and shown as a titled retry-later alert.
                Crashes.TrackError(e);
                AlertConfig alterConfig = new AlertConfig()
                {
                    Title = "Ha ocurrido un problema",
                    OkText = "Aceptar",
                    Message = "No se pudo descargar el archivo. Intente de nuevo mas tarde.",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };
                await _userDialogs.AlertAsync(alterConfig);
            }
        }
    }
}
