/*
 * Backs a payments screen for the user's selected unit. On appearing it creates a fresh
 * cancellation source, and Init then loads the debt header followed by the payment list. The debt
 * header decides whether the online-invoice and automatic-debit adhesion buttons are still
 * offered. Every handler uses IsBusy as a reentrancy guard, so a tap during another operation is
 * ignored. Online-invoice adhesion runs through a confirm popup, the association use case and a
 * result popup; closing that popup after a success reloads the debt header.
 */
using RennoVik.App.Domain.MyUnits;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.Invoice;
using RennoVik.App.UseCases.MyUnits;
using RennoVik.App.UseCases.ShoppingCart;
using RennoVik.Core.Entities;
using Acr.UserDialogs;
using BRILATIA.Framework.Libreria.Comun;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class PaymentsViewModel : BaseViewModel
    {
        private GetDebtHeader _getDebtHeader;
        private GetPayments _getPayments;
        private AddShoppingCart _addShoppingCart;
        private IUserDialogs _userDialogs;
        private IRoutingService _routingService;
        private PostGenerateDebtBalance _postGenerateDebtBalance;
        private GetAssociateToOnlineInvoice _getAssociateToOnlineInvoice;
        private DownloadInvoicePdf _downloadInvoicePdf;
        /// <summary>
        /// True means the unit has not adhered yet, so the action is still offered. The setter also
        /// drives the bound text and color.
        /// </summary>
        private bool _enableAdhereToOnlineInvoice;
        private bool _enableAdhereToAutomaticDebit;
        private string _adhereToOnlineInvoiceText;
        private string _adhereToOnlineInvoiceColor;
        private string _adhereToAutomaticDebitText;
        private string _adhereToAutomaticDebitColor;
        private GridLength _contentRowHeight;
        private ObservableCollection<PaymentModel> _items;
        private double _itemsHeight;

        public Command AdhereToOnlineInvoiceCommand { get; }
        public Command AdhereToAutomaticDebitCommand { get; }
        public Command DownloadPdfCommand { get; }

        public PaymentsViewModel(GetDebtHeader getDebtHeader,
            IUserDialogs userDialogs,
            GetPayments getPayments,
            GetAssociateToOnlineInvoice getAssociateToOnlineInvoice,
            IRoutingService routingService,
            DownloadInvoicePdf downloadInvoicePdf)
            : base(false)
        {
            _getDebtHeader = getDebtHeader;
            _userDialogs = userDialogs;
            _getPayments = getPayments;
            _getAssociateToOnlineInvoice = getAssociateToOnlineInvoice;
            _routingService = routingService;
            _downloadInvoicePdf = downloadInvoicePdf;

            AdhereToOnlineInvoiceCommand = new Command(OnAdhereToOnlineInvoiceClicked);
            AdhereToAutomaticDebitCommand = new Command(OnAdhereToAutomaticDebitClicked);
            DownloadPdfCommand = new Command<PaymentModel>((e) => OnDownloadPdfClicked(e));

            // Fixed content height at 48% of DeviceDisplayHeight; for example, 800 gives an
            // absolute row of 384.
            ContentRowHeight = new GridLength(DeviceDisplayHeight * 0.48, GridUnitType.Absolute);

            // Gives the commands a token before the first OnAppearing, which replaces this source
            // each time the view appears.
            CancellationTokenSource = new CancellationTokenSource();

            ViewNameTelemetryInternal = "MIS_PAGOS";
        }

        public bool EnableAdhereToOnlineInvoice
        {
            get
            {
                return _enableAdhereToOnlineInvoice;
            }
            set
            {
                // Text and color are set before SetProperty and depend only on the new value, so
                // they stay consistent even when the flag itself does not change. True gives
                // "#00B4DE" with the call-to-action text; false gives "#595959" with the
                // already-adhered text.
                AdhereToOnlineInvoiceColor = value ? "#00B4DE" : "#595959";
                AdhereToOnlineInvoiceText = value ? "ADHERIRSE FACTURA ELECTRÓNICA" : "ADHERIDO A LA FACTURA ELECTRÓNICA";
                SetProperty(ref _enableAdhereToOnlineInvoice, value);
            }
        }

        public bool EnableAdhereToAutomaticDebit
        {
            get
            {
                return _enableAdhereToAutomaticDebit;
            }
            set
            {
                // Same pattern as EnableAdhereToOnlineInvoice: true offers adhesion, false shows
                // the adhered state.
                AdhereToAutomaticDebitColor = value ? "#00B4DE" : "#595959";
                AdhereToAutomaticDebitText = value ? "ADHERIRSE DÉBITO AUTOMÁTICO" : "ADHERIDO A DÉBITO AUTOMÁTICO";
                SetProperty(ref _enableAdhereToAutomaticDebit, value);
            }
        }

        public string AdhereToOnlineInvoiceText
        {
            get
            {
                return _adhereToOnlineInvoiceText;
            }
            set
            {
                SetProperty(ref _adhereToOnlineInvoiceText, value);
            }
        }

        public string AdhereToOnlineInvoiceColor
        {
            get
            {
                return _adhereToOnlineInvoiceColor;
            }
            set
            {
                SetProperty(ref _adhereToOnlineInvoiceColor, value);
            }
        }

        public string AdhereToAutomaticDebitText
        {
            get
            {
                return _adhereToAutomaticDebitText;
            }
            set
            {
                SetProperty(ref _adhereToAutomaticDebitText, value);
            }
        }

        public string AdhereToAutomaticDebitColor
        {
            get
            {
                return _adhereToAutomaticDebitColor;
            }
            set
            {
                SetProperty(ref _adhereToAutomaticDebitColor, value);
            }
        }

        public GridLength ContentRowHeight
        {
            get
            {
                return _contentRowHeight;
            }
            set
            {
                SetProperty(ref _contentRowHeight, value);
            }
        }

        public ObservableCollection<PaymentModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                SetProperty(ref _items, value);
            }
        }

        public double ItemsHeight
        {
            get
            {
                return _itemsHeight;
            }
            set
            {
                SetProperty(ref _itemsHeight, value);
            }
        }

        /// <summary>
        /// IsBusy stays set while the navigation call is awaited, so repeated taps during
        /// navigation do nothing.
        /// </summary>
        private async void OnAdhereToAutomaticDebitClicked()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_ADHERIRSE_DEBITOAUTOMAT");

            await _routingService.NavigateTo("adheretoautomaticdebit");

            IsBusy = false;
        }

        private async void OnAdhereToOnlineInvoiceClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_ADHERIRSE_FACTURAELECTRONICA");

            // Without a user or selected unit, only the telemetry beat is sent, and the flag is
            // still cleared below.
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await OpenConfirmPopup("¿Desea adherirse a factura electrónica?", (sender, e) =>
                {
                    ConfirmAdhereToOnlineInvoice();
                });
            }

            IsBusy = false;
        }

        /// <summary>
        /// The background tap is disabled, so the popup closes only through its own buttons. The
        /// handler is attached before the push so that confirmation reaches the caller's callback.
        /// </summary>
        private async Task OpenConfirmPopup(string message, System.EventHandler<object> OnConfirmEvent)
        {
            var page = new ConfirmPopup(message);
            page.Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Right,
                PositionOut = MoveAnimationOptions.Left
            };
            page.CloseWhenBackgroundIsClicked = false;
            page.OnConfirmEvent += OnConfirmEvent;
            await PopupNavigation.Instance.PushAsync(page, true);
        }

        /// <summary>
        /// This is async void because it runs from a popup event. AdhereToOnlineInvoice checks
        /// IsBusy itself, so the request is made only if the click handler has already released the
        /// flag.
        /// </summary>
        private async void ConfirmAdhereToOnlineInvoice()
        {
            TelemetryHelper.Beat(this, "BTN_ADHERIRSE_FE_CONFIRMAR");

            await AdhereToOnlineInvoice();
        }

        private async Task GetDebtHeader()
        {
            // Both flags are reset first. If the request fails or returns no data, both buttons
            // stay in the adhered (not offered) state.
            EnableAdhereToAutomaticDebit = false;
            EnableAdhereToOnlineInvoice = false;
            // Needs ActualUser and SelectedUnit to be non-null; GetInvoiceData checks this before
            // calling.
            OperationResult<DebtHeader> operationResult = await _getDebtHeader.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
            if (operationResult != null && operationResult.IsSuccess && operationResult.Data != null)
            {
                // Flags are the inverse of the header: HasAutomaticDebit true and HasOnlineInvoice
                // false give debit false and invoice true.
                EnableAdhereToAutomaticDebit = !operationResult.Data.HasAutomaticDebit;
                EnableAdhereToOnlineInvoice = !operationResult.Data.HasOnlineInvoice;
            }
        }

        /// <summary>
        /// Public entry that skips the header load when no unit is selected; used by Init and by
        /// the success-popup refresh.
        /// </summary>
        public async Task GetInvoiceData()
        {
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await GetDebtHeader();
            }
        }

        private async Task GetPayments()
        {
            if (App.ActualUser == null || App.ActualUser.SelectedUnit == null)
            {
                return;
            }

            // Keyed by the selected unit number as a string. On failure, Items and ItemsHeight
            // keep their previous values.
            var operationResult = await _getPayments.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
            if (operationResult != null && operationResult.IsSuccess && operationResult.Data != null && operationResult.Data != null)
            {
                Items = new ObservableCollection<PaymentModel>(operationResult.Data);
                // Height assumes 75 units per row; for example, 4 payments give 300.
                ItemsHeight = (operationResult.Data.Count) * 75;
            }
        }

        /// <summary>
        /// The telemetry beat receives "" when InvoiceIdentifier is null, but the download use case
        /// receives the identifier as it is.
        /// </summary>
        public async void OnDownloadPdfClicked(PaymentModel payment)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_DESCARGAR_COMPROBANTE", payment.InvoiceIdentifier ?? "");

            await _downloadInvoicePdf.Invoke(CancellationTokenSource.Token, payment.InvoiceIdentifier);

            IsBusy = false;
        }

        /// <summary>
        /// The header is awaited before the payments, so the two requests run one after the other.
        /// If the view is already busy, the whole load is skipped.
        /// </summary>
        private async Task Init()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            await GetInvoiceData();
            await GetPayments();

            IsBusy = false;
        }

        /// <summary>
        /// Can be called directly or from the confirm popup. A null result shows no popup at all.
        /// </summary>
        public async Task AdhereToOnlineInvoice()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                OperationResult<RespuestaGenerica> operationResult = await _getAssociateToOnlineInvoice.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
                if (operationResult != null)
                {
                    if (operationResult.IsSuccess && operationResult.Data != null)
                    {
                        // A success shows the server message. Its popup is opened with hasError
                        // false, so closing it refreshes the adhesion buttons.
                        await OpenResultPopup(operationResult.Data.Mensaje, false);
                    }
                    else
                    {
                        // The error text is the first error's message, else the first plain
                        // message, else empty.
                        string errorMessage = string.Empty;
                        if (operationResult.Errors != null && operationResult.Errors.Any())
                        {
                            errorMessage = operationResult.Errors.First().Message;
                        }
                        else if (operationResult.Messages != null && operationResult.Messages.Any())
                        {
                            errorMessage = operationResult.Messages.First();
                        }

                        await OpenResultPopup(errorMessage, true);
                    }
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// This is async void because it runs from the popup's close event.
        /// </summary>
        private async void UpdateInvoices()
        {
            await GetInvoiceData();
        }

        private async Task OpenResultPopup(string message, bool hasError = false)
        {
            var page = new ResultPopup(message);
            page.Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Right,
                PositionOut = MoveAnimationOptions.Left
            };
            page.CloseWhenBackgroundIsClicked = false;

            // Only a success reloads the header on close; an error popup leaves the current button
            // state as it is.
            if (hasError == false)
            {
                page.OnCloseEvent += (sender, e) =>
                {
                    UpdateInvoices();
                };
            }

            await PopupNavigation.Instance.PushAsync(page, true);
        }

        #region Abstract X_VIEW Methods

        /// <summary>
        /// Each appearance gets a new cancellation source, and Init is started without being
        /// awaited, so the method returns before loading ends.
        /// </summary>
        internal void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();

            Init().ConfigureAwait(false);
        }

        #endregion
    }
}
