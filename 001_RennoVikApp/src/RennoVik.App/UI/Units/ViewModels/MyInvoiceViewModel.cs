/*
 * Backs the screen for the selected unit's latest invoice, shown as an image, with commands to
 * download its PDF, open the image in a modal page and share the image file. OnAppearing renews
 * the cancellation token and starts DownloadPdf, which, once storage or media permission is
 * confirmed, fetches the PNG and stores its path in InvoiceFilePath; the view and share commands
 * read that path. On Android 13 and later a missing media permission is requested through a
 * platform service, and the download continues in RequestPermissionsResult. Each button handler
 * records a telemetry beat before acting and is guarded by IsBusy.
 */
using System.Threading;
using System.Threading.Tasks;

using Acr.UserDialogs;

using Xamarin.Forms;

using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UseCases.Invoice;
using RennoVik.App.Framework.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms.Shapes;
using System;
using System.IO;
using System.Collections.Generic;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.UI.Units.Views;
using System.Linq;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class MyInvoiceViewModel : BaseViewModel
    {
        private readonly DownloadLastInvoicePdf _downloadLastInvoicePdf;
        private readonly DownloadLastInvoicePng _downloadLastInvoicePng;
        private readonly IUserDialogs _userDialogs;

        #region Commands

        public Command DownloadPdfCommand { get; }
        public Command ViewPdfCommand { get;}
        public Command ShareCommand { get; }

        #endregion

        public MyInvoiceViewModel(DownloadLastInvoicePdf downloadLastInvoicePdf, DownloadLastInvoicePng downloadLastInvoicePng, IUserDialogs userDialogs) : base(false)
        {
            _downloadLastInvoicePdf = downloadLastInvoicePdf;
            _downloadLastInvoicePng = downloadLastInvoicePng;
            _userDialogs = userDialogs;

            DownloadPdfCommand = new Command(OnDownloadPdfClicked);
            ViewPdfCommand = new Command(OnViewPdfClicked);
            ShareCommand = new Command(OnShareClicked);

            ViewNameTelemetryInternal = "MI_FACTURA";
        }


        #region Properties

        private string _invoiceFilePath;
        public string InvoiceFilePath
        {
            get => _invoiceFilePath;
            set => SetProperty(ref _invoiceFilePath, value);
        }

        #endregion

        #region Command Events

        private async void OnDownloadPdfClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // Requires App.ActualUser and its SelectedUnit to be set; this handler doesn't check
            // them.
            TelemetryHelper.Beat(this, "BTN_DESCARGAR", App.ActualUser.SelectedUnit.Numero.ToString());
            await _downloadLastInvoicePdf.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());

            IsBusy = false;
        }

        private async void OnViewPdfClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_VER", App.ActualUser.SelectedUnit.Numero.ToString());

            // InvoiceFilePath stays empty until DownloadPdf or RequestPermissionsResult stores the
            // downloaded path.
            var page = new InvoiceImagePage(InvoiceFilePath);
            await Shell.Current.Navigation.PushModalAsync(page);

            IsBusy = false;
        }

        private async void OnShareClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_COMPARTIR", App.ActualUser.SelectedUnit.Numero.ToString());
            // Takes the last path segment and drops ".png": "/data/files/12345.png" gives "12345",
            // which goes into the share title with the unit description.
            var filename = InvoiceFilePath.Split("/").ToList().Last().Replace(".png", string.Empty);

            await Share.RequestAsync(new ShareFileRequest
            {
                Title = $"[Hidro Servicios Ejemplo] Factura - {filename} de {App.ActualUser.SelectedUnit.Descripcion}",
                File = new ShareFile(InvoiceFilePath)
            });

            IsBusy = false;
        }

        #endregion

        /// <summary>
        /// Fetches the PNG through _downloadLastInvoicePng, not the PDF. It returns early while
        /// busy or once a path is stored, so later appearances don't fetch again.
        /// </summary>
        private async Task DownloadPdf()
        {
            if (IsBusy || !string.IsNullOrEmpty(InvoiceFilePath))
                return;

            IsBusy = true;

            // If permission is missing the method ends with no path; on Android 13 and later the
            // download then happens in RequestPermissionsResult.
            if (await CheckPermissions())
            {
                var filePath = await _downloadLastInvoicePng.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
                InvoiceFilePath = filePath;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Returns true only when permission is already held or just granted. Android 13 and later
        /// checks READ_MEDIA_IMAGES through IPermissionRequesterService and, if it isn't held,
        /// requests it and returns false at once. Other platforms check StorageRead and
        /// StorageWrite and request both unless both are granted.
        /// </summary>
        private async Task<bool> CheckPermissions()
        {
            if (DeviceInfo.Platform == DevicePlatform.Android &&
                    DeviceInfo.Version.Major >= 13)
            {
                var permissionRequeter = DependencyService.Get<IPermissionRequesterService>();

                if (!permissionRequeter.CheckReadMediaImages())
                {
                    permissionRequeter.RequestReadMediaImages();

                    return false;
                }

                return true;
            }

            var readPermissions = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            var writeReadPermissions = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (readPermissions == PermissionStatus.Granted && writeReadPermissions == PermissionStatus.Granted)
            {
                return true;
            }

            var storageReadPermission = await Permissions.RequestAsync<Permissions.StorageRead>();
            var storageWritePermission = await Permissions.RequestAsync<Permissions.StorageWrite>();

            // Only Denied counts as refusal, so a request that returns any other status, such as
            // Restricted, falls to the else branch and returns true.
            if (storageReadPermission == PermissionStatus.Denied || storageWritePermission == PermissionStatus.Denied)
            {
                var alert = new AlertConfig
                {
                    Title = "Permiso denegado ",
                    Message = "La aplicación necesita los permisos para adjuntar las imagenes",
                    OkText = "Ok",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };

                await _userDialogs.AlertAsync(alert);
            }
            else
            {
                return true;
            }

            return false;
        }

        internal void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();

            DownloadPdf().ConfigureAwait(false);
        }

        /// <summary>
        /// Permission codes follow Android's convention, where 0 means granted. If
        /// READ_MEDIA_IMAGES is granted, the PNG is downloaded and its path stored. IsBusy is set
        /// here without the usual early return.
        /// </summary>
        internal async Task RequestPermissionsResult(Dictionary<string, int> permissions)
        {
            IsBusy = true;
            var hasPermissions = false;
            foreach (var permission in permissions)
            {
                if (permission.Key == "android.permission.READ_MEDIA_IMAGES" &&
                    permission.Value == 0)
                {
                    hasPermissions = true;
                    break;
                }
            }

            if (hasPermissions)
            {
                var filePath = await _downloadLastInvoicePng.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
                InvoiceFilePath = filePath;
            }
            IsBusy = false;
        }
    }
}
