/*
 * Drives the invoice and payment screen for the user's selected unit. It loads the unit's debt
 * header, lists invoices to pay and owed invoices, and offers add-to-cart, PDF download, debt
 * summary generation, and online invoice and automatic debit enrollment. OnAppearing renews the
 * cancellation token and starts GetInvoiceData, which calls GetDebtHeader to reset every flag and
 * refill the collections from the use case result. Every command handler and public action first
 * checks IsBusy and returns at once if it is set. Debt summary and online invoice enrollment run
 * in two steps: a confirm popup whose callback broadcasts a MessagingCenter message, then the
 * public GenerateDebtBalance or AdhereToOnlineInvoice, which call the service and show a result
 * popup; closing a successful result popup broadcasts "UpdateInvoices".
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using BRILATIA.Framework.Libreria.Comun;

using Acr.UserDialogs;

using Xamarin.Forms;
using RennoVik.App.Services.Interfaces;
using RennoVik.Core.Entities;
using RennoVik.App.UseCases.MyUnits;
using Rg.Plugins.Popup.Pages;
using RennoVik.App.UI.Base.ViewModels;
using Rg.Plugins.Popup.Animations;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Units.Views;
using BRILATIA.Framework.Membresia.Entidades;
using Rg.Plugins.Popup.Services;
using RennoVik.App.Domain.Common;
using RennoVik.App.UseCases.Invoice;
using RennoVik.App.UseCases.ShoppingCart;
using RennoVik.App.Domain.Invoice;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class InvoicesPaymentViewModel : BaseViewModel
    {
        private readonly GetDebtHeader _getDebtHeader;
        private readonly AddShoppingCart _addShoppingCart;
        private readonly DownloadInvoicePdf _downloadInvoicePdf;
        private readonly IUserDialogs _userDialogs;
        private readonly IRoutingService _routingService;
        private readonly PostGenerateDebtBalance _postGenerateDebtBalance;
        private readonly GetAssociateToOnlineInvoice _getAssociateToOnlineInvoice;

        #region Commands

        public Command AdhereToOnlineInvoiceCommand { get; }
        public Command AdhereToAutomaticDebitCommand { get; }
        public Command GenerateDebtBalanceCommand { get; }
        public Command AddShoppingCartCommand { get; }
        public Command DownloadPdfCommand { get; }

        #endregion

        /// <summary>
        /// Stores the dependencies, binds each command to its handler and sets the starting state:
        /// invoices to pay shown, owed invoices hidden with an empty collection, and a
        /// CancellationTokenSource that OnAppearing replaces each time the view appears.
        /// </summary>
        public InvoicesPaymentViewModel(
            GetDebtHeader getDebtHeader, 
            AddShoppingCart addShoppingCart, DownloadInvoicePdf downloadInvoicePdf,
            IUserDialogs userDialogs,
            PostGenerateDebtBalance postGenerateDebtBalance,
            GetAssociateToOnlineInvoice getAssociateToOnlineInvoice,
            IRoutingService routingService)
        {
            _getDebtHeader = getDebtHeader;
            _addShoppingCart = addShoppingCart;
            _downloadInvoicePdf = downloadInvoicePdf;
            _userDialogs = userDialogs;
            _postGenerateDebtBalance = postGenerateDebtBalance;
            _getAssociateToOnlineInvoice = getAssociateToOnlineInvoice;
            _routingService = routingService;

            GenerateDebtBalanceCommand = new Command(OnGenerateDebtBalanceClicked);
            AdhereToOnlineInvoiceCommand = new Command(OnAdhereToOnlineInvoiceClicked);
            // These two commands receive the Invoice bound as the command parameter, so each row
            // acts on its own invoice.
            AddShoppingCartCommand = new Command<Invoice>((e) => OnAddShoppingCartClicked(e));
            DownloadPdfCommand = new Command<Invoice>((e) => OnDownloadPdfClicked(e));
            AdhereToAutomaticDebitCommand = new Command(OnAdhereToAutomaticDebitClicked);

            ShowPhone = true;
            ShowInvoicesToPay = true;
            ShowOwedInvoices = false;
            // OwedInvoices is created once here; in this class it is afterwards only cleared and
            // refilled, so a bound list keeps the same instance.
            OwedInvoices = new ObservableCollection<Invoice>();
            CancellationTokenSource = new CancellationTokenSource();
        }

        #region Properties

        private bool _debtHeaderLoaded;
        public bool DebtHeaderLoaded
        {
            get => _debtHeaderLoaded;
            set
            {
                // On iOS the setter replaces any value with true, so the loaded state stays set
                // there, even when GetDebtHeader resets it to false before a reload.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    value = true;
                }
                SetProperty(ref _debtHeaderLoaded, value);
            }
        }

        private string _debtTotal;
        public string DebtTotal
        {
            get => _debtTotal;
            set => SetProperty(ref _debtTotal, value);
        }

        private bool _showGenerateDebtBalance;
        public bool ShowGenerateDebtBalance 
        { 
            get => _showGenerateDebtBalance;
            set
            {
                // Keeps the two flags opposite: true hides the cannot-generate message and false
                // shows it; the pair changes only when GetDebtHeader finds owed invoices.
                ShowCannotGenerateDebtBalance = !value;
                SetProperty(ref _showGenerateDebtBalance, value);
            }
        }

        private bool _showCannotGenerateDebtBalance;
        public bool ShowCannotGenerateDebtBalance
        {
            get => _showCannotGenerateDebtBalance;
            set => SetProperty(ref _showCannotGenerateDebtBalance, value);
        }



        private bool _enableAdhereToOnlineInvoice;
        public bool EnableAdhereToOnlineInvoice
        {
            get => _enableAdhereToOnlineInvoice;
            set
            {
                // Derives the button color and label from the flag: enabled means not yet enrolled
                // and gets the first color and the "adhere" label, disabled gets the second color
                // and the "adhered" label.
                AdhereToOnlineInvoiceColor = value ? "#00B4DE" : "#595959";
                AdhereToOnlineInvoiceText = value ? "ADHERIRSE FACTURA ELECTRÓNICA" : "ADHERIDO A LA FACTURA ELECTRÓNICA";
                SetProperty(ref _enableAdhereToOnlineInvoice, value);
            }
        }


        private bool _enableAdhereToAutomaticDebit;
        public bool EnableAdhereToAutomaticDebit
        {
            get => _enableAdhereToAutomaticDebit;
            set
            {
                // Same mapping as the online invoice button: enabled gets the "adhere" label and
                // first color, disabled the "adhered" label and second color.
                AdhereToAutomaticDebitColor = value ? "#00B4DE" : "#595959";
                AdhereToAutomaticDebitText = value ? "ADHERIRSE DÉBITO AUTOMÁTICO" : "ADHERIDO A DÉBITO AUTOMÁTICO";
                SetProperty(ref _enableAdhereToAutomaticDebit, value);
            }
        }


        private string _adhereToOnlineInvoiceText;
        public string AdhereToOnlineInvoiceText
        {
            get => _adhereToOnlineInvoiceText;
            set => SetProperty(ref _adhereToOnlineInvoiceText, value);
        }

        private string _adhereToOnlineInvoiceColor;
        public string AdhereToOnlineInvoiceColor
        {
            get => _adhereToOnlineInvoiceColor;
            set => SetProperty(ref _adhereToOnlineInvoiceColor, value);
        }

        private string _adhereToAutomaticDebitText;
        public string AdhereToAutomaticDebitText
        {
            get => _adhereToAutomaticDebitText;
            set => SetProperty(ref _adhereToAutomaticDebitText, value);
        }

        private string _adhereToAutomaticDebitColor;
        public string AdhereToAutomaticDebitColor
        {
            get => _adhereToAutomaticDebitColor;
            set => SetProperty(ref _adhereToAutomaticDebitColor, value);
        }


        private bool _showInvoicesToPay;
        public bool ShowInvoicesToPay
        {
            get => _showInvoicesToPay;
            set
            {
                // As with DebtHeaderLoaded, iOS always stores true, so this panel can't be hidden
                // there.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    value = true;
                }
                SetProperty(ref _showInvoicesToPay, value);
            }
        }

        private ObservableCollection<Invoice> _invoicesToPay;
        public ObservableCollection<Invoice> InvoicesToPay
        {
            get => _invoicesToPay;
            set
            {
                // Assigning the list also sets its visibility: a non-empty collection shows it,
                // while null or empty hides it, except on iOS where that setter forces true.
                ShowInvoicesToPay = (value != null && value.Any());
                SetProperty(ref _invoicesToPay, value);
            }
        }



        private bool _showOwedInvoices;
        public bool ShowOwedInvoices
        {
            get => _showOwedInvoices;
            set => SetProperty(ref _showOwedInvoices, value);
        }

        private ObservableCollection<Invoice> _owedInvoices;
        public ObservableCollection<Invoice> OwedInvoices
        {
            get => _owedInvoices;
            set => SetProperty(ref _owedInvoices, value);
        }

        /// <summary>
        /// List height in the same units the view binds to, computed in GetDebtHeader as 50 per
        /// owed invoice.
        /// </summary>
        private double _owedInvoicesRowsHeight;
        public double OwedInvoicesRowsHeight
        {
            get => _owedInvoicesRowsHeight;
            set => SetProperty(ref _owedInvoicesRowsHeight, value);
        }

        #endregion

        #region Command Events

        /// <summary>
        /// Adds the tapped invoice to the cart for the selected unit and reloads the debt header
        /// only when both the operation and the cart response report success. With no user or no
        /// selected unit nothing is sent.
        /// </summary>
        private async void OnAddShoppingCartClicked(Invoice invoice)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                OperationResult<ShopCartResponse> result = await _addShoppingCart.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero, invoice.InvoiceFormatted, App.ActualUser);


                if (result != null && result.IsSuccess && result.Data != null && result.Data.IsSuccess)
                {
                    // Calls GetDebtHeader directly, because GetInvoiceData would return at once
                    // while IsBusy is still set by this handler.
                    await GetDebtHeader();
                }
            }

            IsBusy = false;
        }

        private async void OnDownloadPdfClicked(Invoice invoice)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // The invoice is identified by its formatted number; the use case's result isn't
            // examined.
            await _downloadInvoicePdf.Invoke(CancellationTokenSource.Token, invoice.InvoiceFormatted);

            IsBusy = false;
        }

        /// <summary>
        /// Only shows the confirm popup; the service call happens later in GenerateDebtBalance.
        /// IsBusy clears once the popup is pushed, not when the user answers.
        /// </summary>
        private async void OnGenerateDebtBalanceClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;


            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await OpenConfirmPopup("Al presionar el botón \"CONFIRMAR\", va a permitir la generación del RESUMEN DE DEUDA para la unidad seleccionada.", (sender, e) =>
                {
                    // Confirming broadcasts a message instead of calling GenerateDebtBalance here.
                    ConfirmGenerateDebtBalance();
                });
            }


            IsBusy = false;
        }

        private async void OnAdhereToAutomaticDebitClicked()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // Navigation is by route name; no unit check is made before leaving.
            await _routingService.NavigateTo("adheretoautomaticdebit");

            IsBusy = false;
        }

        /// <summary>
        /// Same two-step pattern as the debt summary: confirm popup here, service call in
        /// AdhereToOnlineInvoice.
        /// </summary>
        private async void OnAdhereToOnlineInvoiceClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await OpenConfirmPopup("¿Desea adherirse a factura electrónica?", (sender, e) =>
                {   
                    ConfirmAdhereToOnlineInvoice();
                });
            }

            IsBusy = false;
        }

        #endregion

        /// <summary>
        /// Resets all display flags and empties OwedInvoices before the request, so a failed or
        /// null result leaves the screen cleared. On success the enrollment buttons are enabled
        /// only for features the unit lacks, and both lists are rebuilt.
        /// </summary>
        async Task GetDebtHeader()
        {
            EnableAdhereToAutomaticDebit = false;
            EnableAdhereToOnlineInvoice = false;
            DebtHeaderLoaded = false;
            ShowInvoicesToPay = false;
            ShowOwedInvoices = false;
            OwedInvoices.Clear();

            // Requires App.ActualUser.SelectedUnit to be set; both callers check it before
            // calling.
            OperationResult<DebtHeader> debtHeaderResult = await _getDebtHeader.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
            if (debtHeaderResult != null && debtHeaderResult.IsSuccess && debtHeaderResult.Data != null)
            {
                DebtHeaderLoaded = true;

                EnableAdhereToAutomaticDebit = !debtHeaderResult.Data.HasAutomaticDebit;
                EnableAdhereToOnlineInvoice = !debtHeaderResult.Data.HasOnlineInvoice;

                if (debtHeaderResult.Data.InvoicesToPay != null && debtHeaderResult.Data.InvoicesToPay.Any())
                {
                    InvoicesToPay = new ObservableCollection<Invoice>(debtHeaderResult.Data.InvoicesToPay);
                    ShowInvoicesToPay = (debtHeaderResult.Data.InvoicesToPay.Count > 0);
                }
                else
                {
                    // An empty collection both clears the list and, through the setter, hides it
                    // (except on iOS).
                    InvoicesToPay = new ObservableCollection<Invoice>();
                }


                // DebtTotal and ShowGenerateDebtBalance are updated only inside this branch, so
                // with no owed invoices they keep their earlier values.
                if (debtHeaderResult.Data.OwedInvoices != null && debtHeaderResult.Data.OwedInvoices.Any())
                {
                    foreach (Invoice invoice in debtHeaderResult.Data.OwedInvoices)
                    {
                        OwedInvoices.Add(invoice);
                    }

                    DebtTotal = debtHeaderResult.Data.TotalDebtBalanceFormatted;
                    // Example: 3 owed invoices give a row height of 3 × 50 = 150.
                    OwedInvoicesRowsHeight = debtHeaderResult.Data.OwedInvoices.Count * 50;
                    ShowOwedInvoices = (debtHeaderResult.Data.OwedInvoices.Count > 0);
                    ShowGenerateDebtBalance = debtHeaderResult.Data.IsAllowedGenerateRd;
                }
            }
        }

        /// <summary>
        /// Pushes a ConfirmPopup that slides in from the right and out to the left, ignores
        /// background taps, and runs the given handler on its OnConfirmEvent. The task completes
        /// once the popup is pushed, not when the user answers.
        /// </summary>
        private async Task OpenConfirmPopup(string message, System.EventHandler<object> OnConfirmEvent)
        {
            var popup = new ConfirmPopup(message);
            var animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.Animation = animation;
            popup.CloseWhenBackgroundIsClicked = false;
            popup.OnConfirmEvent += OnConfirmEvent;

            await PopupNavigation.Instance.PushAsync(popup);
        }

        private async Task OpenResultPopup(string message, bool hasError = false)
        {
            var popup = new ResultPopup(message);
            var animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.Animation = animation;
            popup.CloseWhenBackgroundIsClicked = false;
            // Only a success result wires closing to UpdateInvoices; an error popup just closes
            // without a refresh.
            if (!hasError)
            {
                popup.OnCloseEvent += (sender, e) => UpdateInvoices();
            }


            await PopupNavigation.Instance.PushAsync(popup);
        }

        private void ConfirmGenerateDebtBalance()
        {                   
            // The keys sent here and in the next two methods are the only link to the code that
            // acts on the confirmation or refresh.
            MessagingCenter.Send(new GenericMessage(), "ConfirmGenerateDebtBalanceFromMyInvoices");
        }

        private void ConfirmAdhereToOnlineInvoice()
        {         
            MessagingCenter.Send(new GenericMessage(), "ConfirmAdhereToOnlineInvoiceFromMyInvoices");
        }

        private void UpdateInvoices()
        {
            MessagingCenter.Send(new GenericMessage(), "UpdateInvoices");
        }

        


        /// <summary>
        /// Public reload under the IsBusy guard; with no user or no selected unit it does nothing.
        /// </summary>
        public async Task GetInvoiceData()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await GetDebtHeader();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Posts the debt summary request for the selected unit. Success shows a result popup whose
        /// close triggers UpdateInvoices; a null result shows nothing.
        /// </summary>
        public async Task GenerateDebtBalance()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                OperationResult<DebtBalanceResponseModel> result = await _postGenerateDebtBalance.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
                if (result != null)
                {
                    if (result.IsSuccess && result.Data != null)
                    {
                        await OpenResultPopup("Su RESUMEN DE DEUDA ha sido generado correctamente.");
                    }
                    else
                    {
                        // Failure text is the first error's Message, else the first message, else
                        // an empty string; e.g. no errors and messages ["A","B"] give "A".
                        var resultMessage = string.Empty;
                        if (result.Errors != null && result.Errors.Any())
                        {
                            resultMessage = result.Errors.First().Message;
                        }
                        else if (result.Messages != null && result.Messages.Any())
                        {
                            resultMessage = result.Messages.First();
                        }

                        await OpenResultPopup(resultMessage, true);
                    }
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Same flow as GenerateDebtBalance, except that on success the popup shows the Mensaje
        /// returned in the response data.
        /// </summary>
        public async Task AdhereToOnlineInvoice()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                OperationResult<RespuestaGenerica> result = await _getAssociateToOnlineInvoice.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
                if (result != null)
                {
                    if (result.IsSuccess && result.Data != null)
                    {
                        await OpenResultPopup(result.Data.Mensaje);
                    }
                    else
                    {
                        var resultMessage = string.Empty;
                        if (result.Errors != null && result.Errors.Any())
                        {
                            resultMessage = result.Errors.First().Message;
                        }
                        else if (result.Messages != null && result.Messages.Any())
                        {
                            resultMessage = result.Messages.First();
                        }

                        await OpenResultPopup(resultMessage, true);
                    }
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// The new token source replaces the previous one on each appearance. The load isn't
        /// awaited, so OnAppearing returns while GetInvoiceData still runs.
        /// </summary>
        internal void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();

            GetInvoiceData().ConfigureAwait(false);
        }

    }
}
