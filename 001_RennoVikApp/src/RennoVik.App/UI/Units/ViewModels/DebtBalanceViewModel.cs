/*
 * Drives the debt screen for the selected unit. On appearing it loads a debt header through a use
 * case and turns it into bindable flags, a list of owed invoices, a total and an optional balance
 * invoice. Per-invoice commands add an invoice to the shopping cart and then reload the header, or
 * download its PDF. The generate command only opens a confirmation popup whose confirm handler
 * broadcasts a MessagingCenter message; GenerateDebtBalance posts the request and shows a result
 * popup that, on success, clears the data and broadcasts an update message when closed. Each
 * public method and command handler returns early while IsBusy is set, so only one of them runs at
 * a time.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.Domain.Invoice;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.Invoice;
using RennoVik.App.UseCases.MyUnits;
using RennoVik.App.UseCases.ShoppingCart;
using RennoVik.Core.Entities;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class DebtBalanceViewModel : BaseViewModel
    {
        #region Dependencies

        private readonly GetDebtHeader _getDebtHeader;
        private readonly PostGenerateDebtBalance _postGenerateDebtBalance;
        private readonly AddShoppingCart _addShoppingCart;
        private readonly DownloadInvoicePdf _downloadInvoicePdf;

        #endregion

        #region Commands

        public Command GenerateDebtBalanceCommand { get; }
        public Command AddShoppingCartCommand { get; }
        public Command DownloadPdfCommand { get; }
        #endregion

        #region Constructors

        /// <summary>
        /// Debts is created empty here because GetDebtHeader and UpdateDebtBalance call Clear on it
        /// without a null check.
        /// </summary>
        public DebtBalanceViewModel(
            GetDebtHeader getDebtHeader,
            PostGenerateDebtBalance postGenerateDebtBalance,
            AddShoppingCart addShoppingCart,
            DownloadInvoicePdf downloadInvoicePdf) : base(false)
        {
            _getDebtHeader = getDebtHeader;
            _postGenerateDebtBalance = postGenerateDebtBalance;
            _addShoppingCart = addShoppingCart;
            _downloadInvoicePdf = downloadInvoicePdf;

            GenerateDebtBalanceCommand = new Command(OnGenerateDebtBalanceClicked);
            AddShoppingCartCommand = new Command<Invoice>(invoice => OnAddShoppingCartClicked(invoice));
            DownloadPdfCommand = new Command<Invoice>(invoice => OnDownloadPdfClicked(invoice));


            ViewNameTelemetryInternal = "DEUDA";

            Debts = new ObservableCollection<Invoice>();
            ShowDebts = false;
        }

        #endregion

        #region Bindable Props

        public bool DebtHeaderLoaded
        {
            get => _debtHeaderLoaded;
            set => SetProperty(ref _debtHeaderLoaded, value);
        }

        public bool ShowEmptyDebtBalance
        {
            get => _showEmptyDebtBalance;
            set => SetProperty(ref _showEmptyDebtBalance, value);
        }

        public bool ShowGenerateDebtBalance
        {
            get => _showGenerateDebtBalance;
            set
            {
                // Keeps the two flags opposite: setting true hides the cannot-generate message and
                // false shows it. The paired flag is raised before this property's own change
                // notification.
                ShowCannotGenerateDebtBalance = !value;
                SetProperty(ref _showGenerateDebtBalance, value);
            }
        }

        public bool ShowCannotGenerateDebtBalance
        {
            get => _showCannotGenerateDebtBalance;
            set => SetProperty(ref _showCannotGenerateDebtBalance, value);
        }

        public bool ShowDebtBalance
        {
            get => _showDebtBalance;
            set => SetProperty(ref _showDebtBalance, value);
        }

        public Invoice DebtBalance
        {
            get => _debtBalance;
            set
            {
                // ShowDebtBalance follows whether a balance invoice exists, so assigning null also
                // hides the balance section.
                ShowDebtBalance = value != null;
                SetProperty(ref _debtBalance, value);
            }
        }

        public bool ShowDebts
        {
            get => _showDebts;
            set => SetProperty(ref _showDebts, value);
        }

        public double DebtsHeight
        {
            get => _debtsHeight;
            set => SetProperty(ref _debtsHeight, value);
        }

        public ObservableCollection<Invoice> Debts
        {
            get => _debts;
            set => SetProperty(ref _debts, value);
        }

        public string DebtTotal
        {
            get => _debtTotal;
            set => SetProperty(ref _debtTotal, value);
        }

        #endregion

        #region Private Props

        private bool _debtHeaderLoaded;
        private bool _showEmptyDebtBalance;
        private bool _showGenerateDebtBalance;
        private bool _showCannotGenerateDebtBalance;
        private bool _showDebtBalance;
        private Invoice _debtBalance;
        private bool _showDebts;
        private double _debtsHeight;
        private ObservableCollection<Invoice> _debts;
        private string _debtTotal;

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads only when a user with a selected unit exists; otherwise it just sets and releases
        /// IsBusy.
        /// </summary>
        public async Task GetInvoiceData()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
                await GetDebtHeader();

            IsBusy = false;
        }

        /// <summary>
        /// Has no IsBusy check of its own, so callers must already hold the flag;
        /// OnAddShoppingCartClicked relies on this to reload while still busy. The list is cleared
        /// and hidden first, so a failed call leaves no stale rows.
        /// </summary>
        private async Task GetDebtHeader()
        {
            Debts.Clear();
            ShowDebts = false;

            var operation =
                await _getDebtHeader.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
            // On a null, failed or data-less result nothing else is updated, and DebtHeaderLoaded
            // keeps its previous value.
            if (operation != null && operation.IsSuccess && operation.Data != null)
            {
                DebtHeaderLoaded = true;

                // Owed invoices take priority: when any exist, DebtBalance is set to null, and the
                // list, total and generate permission are shown.
                if (operation.Data.OwedInvoices != null && operation.Data.OwedInvoices.Any())
                {
                    // InvoiceType is lowered before comparing, so both "FC" and "fc" are listed;
                    // other types are skipped.
                    foreach (var invoice in operation.Data.OwedInvoices.Where(i => i.InvoiceType.ToLower() == "fc"))
                        Debts.Add(invoice);

                    // Height is 50 per owed invoice counted before the type filter, e.g. 4 owed
                    // invoices of which 3 have type "fc" give 200.
                    DebtsHeight = operation.Data.OwedInvoices.Count * 50;
                    // Depends on the filtered list, so it stays false when no owed invoice has
                    // type "fc".
                    ShowDebts = Debts != null && Debts.Any();

                    DebtTotal = operation.Data.TotalDebtBalanceFormatted;
                    DebtBalance = null;

                    ShowGenerateDebtBalance = operation.Data.IsAllowedGenerateRd;
                }
                else
                {
                    // Without owed invoices, the first invoice to pay with type "rd" in any case
                    // becomes DebtBalance. If there is none, or the list is empty or null, the
                    // empty-balance flag is set instead.
                    if (operation.Data.InvoicesToPay != null && operation.Data.InvoicesToPay.Any())
                    {
                        DebtBalance = operation.Data.InvoicesToPay.FirstOrDefault(i => i.InvoiceType.ToLower() == "rd");
                        if (DebtBalance == null)
                        {
                            ShowEmptyDebtBalance = true;
                        }
                    }
                    else
                    {
                        ShowEmptyDebtBalance = true;
                    }
                }
            }
        }

        /// <summary>
        /// Posts the generation request for the selected unit. A successful result with data shows
        /// the success popup. Any other non-null result shows its first error's message, or failing
        /// that its first plain message. A null result shows nothing.
        /// </summary>
        public async Task GenerateDebtBalance()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                var operation = await _postGenerateDebtBalance.Invoke(
                    CancellationTokenSource.Token,
                    App.ActualUser.SelectedUnit.Numero.ToString());

                if (operation != null)
                {
                    if (operation.IsSuccess && operation.Data != null)
                    {
                        await OpenResultPopup();
                    }
                    else
                    {
                        string errorMessage = string.Empty;

                        if (operation.Errors != null && operation.Errors.Any())
                            errorMessage = operation.Errors.First().Message;
                        else if (operation.Messages != null && operation.Messages.Any())
                            errorMessage = operation.Messages.First();

                        await OpenResultPopup(errorMessage);
                    }
                }
            }
            IsBusy = false;
        }

        /// <summary>
        /// Only logs telemetry and opens the confirmation popup. IsBusy is released once the popup
        /// is pushed, not when the user answers it.
        /// </summary>
        private async void OnGenerateDebtBalanceClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_GENERAR_BALANCE", "");

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await OpenConfirmPopup();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Sends the invoice's formatted number with the current user and unit. Both the operation
        /// and its Data must report success before the header is reloaded.
        /// </summary>
        private async void OnAddShoppingCartClicked(Invoice invoice)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_AGREGAR_FACTURA_CARRITO", invoice.InvoiceNumber ?? "");

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                var operation =
                    await _addShoppingCart.Invoke(CancellationTokenSource.Token,
                        App.ActualUser.SelectedUnit.Numero,
                        invoice.InvoiceFormatted,
                        App.ActualUser);
                if (operation != null && operation.IsSuccess && operation.Data != null && operation.Data.IsSuccess)
                {
                    // GetDebtHeader is called directly because GetInvoiceData would return early
                    // while IsBusy is still true here.
                    await GetDebtHeader();
                }
            }
            IsBusy = false;
        }

        /// <summary>
        /// Downloads whether or not a user or unit is set; the download's result is not inspected.
        /// </summary>
        public async void OnDownloadPdfClicked(Invoice invoice)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_DESCARGAR_COMPROBANTE", invoice.InvoiceNumber ?? "");

            await _downloadInvoicePdf.Invoke(CancellationTokenSource.Token, invoice.InvoiceFormatted);
            IsBusy = false;
        }

        private async Task OpenConfirmPopup()
        {
            ConfirmPopup popup = new ConfirmPopup(
                "Al presionar el botón \"CONFIRMAR\", va a permitir la generación del RESUMEN DE DEUDA para la unidad seleccionada.");
            popup.Animation = new ScaleAnimation()
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            // Tapping outside does not dismiss the popup.
            popup.CloseWhenBackgroundIsClicked = false;
            // Confirming only logs and broadcasts; this handler does not call GenerateDebtBalance.
            popup.OnConfirmEvent += (sender, e) => { ConfirmGenerateDebtBalance(); };

            await PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// A null or empty errorMessage means success: the fixed success text is shown, and closing
        /// the popup runs UpdateDebtBalance. With an error, closing does nothing extra.
        /// </summary>
        private async Task OpenResultPopup(string errorMessage = null)
        {
            ResultPopup popup = new ResultPopup(
                !string.IsNullOrEmpty(errorMessage) ? errorMessage : "Su RESUMEN DE DEUDA ha sido generado correctamente.",
                false);
            popup.Animation = new ScaleAnimation()
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.CloseWhenBackgroundIsClicked = false;

            if (string.IsNullOrEmpty(errorMessage))
                popup.OnCloseEvent += (sender, e) => { UpdateDebtBalance(); };

            await PopupNavigation.Instance.PushAsync(popup);
        }

        private void ConfirmGenerateDebtBalance()
        {
            TelemetryHelper.Beat(this, "BTN_GENERAR_BALANCE_CONFIRMAR", "GENERAR_BALANCE_DEUDA");

            var message = new GenericMessage();
            // Subscribers to "ConfirmGenerateDebtBalance" carry on from here.
            MessagingCenter.Send(message, "ConfirmGenerateDebtBalance");
        }

        /// <summary>
        /// Clears the list and the balance, which also hides the balance section through the
        /// DebtBalance setter, then broadcasts "UpdateDebtBalance".
        /// </summary>
        private void UpdateDebtBalance()
        {
            Debts.Clear();
            DebtBalance = null;

            var message = new GenericMessage();
            MessagingCenter.Send(message, "UpdateDebtBalance");
        }

        #endregion

        #region Lifecycle

        internal void OnAppearing()
        {
            // A fresh CancellationTokenSource is created on each appearance and shared by all
            // use-case calls. The load is started without awaiting and its task is discarded.
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
            _ = GetInvoiceData().ConfigureAwait(false);
        }

        #endregion
    }
}
