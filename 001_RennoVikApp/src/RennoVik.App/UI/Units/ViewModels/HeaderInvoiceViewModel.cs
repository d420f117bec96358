/*
 * Drives the invoice header on the home view. It chooses between the header, a maintenance notice
 * and an incomplete-profile notice, and fills the header from the selected unit's debt summary.
 * OnAppearing renews the CancellationTokenSource and runs GetInvoiceData, which checks the
 * profile, then the out-of-service schedule, then broadcasts menu and home update messages and
 * calls GetDebtHeader. Every entry point uses the shared IsBusy flag, so each step releases it
 * before the next one checks it.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using RennoVik.App.UI.Base.ViewModels;
using System.Threading.Tasks;
using RennoVik.App.UseCases.MyUnits;
using BRILATIA.Framework.Libreria.Comun;
using RennoVik.Core.Entities;
using RennoVik.App.Domain.Invoice;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UseCases.OutOfService;
using RennoVik.Core.Entities.Usuario;
using RennoVik.App.UseCases.Account;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class HeaderInvoiceViewModel : BaseViewModel
    {
        private readonly GetOutOfService _getOutOfService;
        private readonly GetDebtHeader _getDebtHeader;
        private IRoutingService _routingService;
        private GetClientByUserId _getClientByUserId;
        private bool _showHaveInvoiceToPay;
        private bool _showHaveDebts;
        private bool _showHaveNoPendings = false;
        private bool _isHeaderEnable;
        private InvoiceComplete _invoice;
        private bool _showMaintenance;
        private bool _showIncompleteProfile;
        private string _maintenancetxt;
        private bool _showHeader;

        public Command InvoicesPaymentCommand { get; }
        public Command EditProfileCommand { get; }

        public HeaderInvoiceViewModel(GetDebtHeader getDebtHeader, GetClientByUserId getClientByUserId, GetOutOfService getOutOfService, IRoutingService routingService) : base(false)
        {
            this._getDebtHeader = getDebtHeader;
            this._getOutOfService = getOutOfService ?? throw new ArgumentNullException(nameof(getOutOfService));
            this._routingService = routingService;
            this._getClientByUserId = getClientByUserId;
            InvoicesPaymentCommand = new Command(OnInvoicesPaymentCommandClicked);
            EditProfileCommand = new Command(OnEditProfileCommandClicked);
        }

        /// <summary>
        /// Set to true at the end of GetInvoiceData once a current user was present.
        /// </summary>
        public bool IsInitialized { get; set; }

        public bool ShowHaveInvoiceToPay
        {
            get { return _showHaveInvoiceToPay; }
            set
            {
                SetProperty(ref _showHaveInvoiceToPay, value);
            }
        }
        public bool ShowHaveDebts
        {
            get { return _showHaveDebts; }
            set
            {
                SetProperty(ref _showHaveDebts, value);
            }
        }
        public bool ShowHaveNoPendings
        {
            get { return _showHaveNoPendings; }
            set
            {
                SetProperty(ref _showHaveNoPendings, value);
            }
        }
        public bool IsHeaderEnable
        {
            get { return _isHeaderEnable; }
            set
            {
                SetProperty(ref _isHeaderEnable, value);
            }
        }
        public InvoiceComplete Invoice
        {
            get { return _invoice; }
            set
            {
                // Setting Invoice also sets ShowHaveInvoiceToPay, so assigning null hides the
                // invoice-to-pay state.
                ShowHaveInvoiceToPay = value != null;
                SetProperty(ref _invoice, value);
            }
        }

        public bool ShowMaintenance
        {
            get { return _showMaintenance; }
            set { SetProperty(ref _showMaintenance, value); }
        }

        public bool ShowIncompleteProfile
        {
            get { return _showIncompleteProfile; }
            set { SetProperty(ref _showIncompleteProfile, value); }
        }

        public string Maintenancetxt
        {
            get { return _maintenancetxt; }
            set { SetProperty(ref _maintenancetxt, value); }
        }

        public bool ShowHeader
        {
            get { return _showHeader; }
            set { SetProperty(ref _showHeader, value); }
        }

        /// <summary>
        /// Owed debts lead to the debt balance tab of the unit tab route, and anything else leads
        /// to invoices payment. IsBusy blocks repeated taps during navigation.
        /// </summary>
        private async void OnInvoicesPaymentCommandClicked(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            if (ShowHaveDebts)
            {
                await _routingService.NavigateTo($"unittab?tabroute=debtbalance");
            }
            else
            {
                await _routingService.NavigateTo($"invoicespayment");
            }
            IsBusy = false;
        }

        private async void OnEditProfileCommandClicked(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await _routingService.NavigateTo($"profileedit");
            IsBusy = false;
        }

        /// <summary>
        /// Returns at once while busy. Without a current user it only resets the notices and shows
        /// the header.
        /// </summary>
        public async Task GetInvoiceData()
        {
            if (IsBusy)
                return;
            ShowMaintenance = false;
            ShowIncompleteProfile = false;
            ShowHeader = true;

            if(App.ActualUser != null)
            {
                IsBusy = true;
                // IsBusy is released right after the call because IsOutOfService and GetDebtHeader
                // manage the flag themselves, and GetDebtHeader returns early while it is set.
                var resultUser = await _getClientByUserId.Invoke(CancellationTokenSource.Token, App.ActualUser.UserId);
                IsBusy = false;
                // If the client lookup returns no data, the profile counts as complete.
                if (resultUser != null && resultUser.Data != null)
                {
                    ShowIncompleteProfile = !resultUser.Data.EstaCompleto;
                }

                // Maintenance is checked only for a complete profile, so the incomplete-profile
                // notice takes precedence.
                if (!ShowIncompleteProfile)
                {
                    ShowMaintenance = await IsOutOfService();
                }

                // The header shows only when neither notice is shown. The matching enable or
                // disable messages then go out to menu and home subscribers.
                ShowHeader = !ShowMaintenance && !ShowIncompleteProfile;
                if (ShowHeader)
                {
                    MessagingCenter.Send(new Domain.Common.GenericMessage(), "UpdateMenu");
                    MessagingCenter.Send(new Domain.Common.GenericMessage(), "UpdateHome");
                    await GetDebtHeader();
                }
                else
                {
                    MessagingCenter.Send(new Domain.Common.GenericMessage(), "UpdateDisableMenu");
                    MessagingCenter.Send(new Domain.Common.GenericMessage(), "UpdateDisableHome");
                }

                IsInitialized = true;
            }
        }

        /// <summary>
        /// Finds today's weekday in the schedule and returns true when the current time lies
        /// strictly inside one of that day's windows, setting the notice text to the window's end
        /// time. For example, a window from 02:00 to 04:30 checked at 03:15 returns true with
        /// "hasta las 4 : 30". Minutes are not padded, so an end of 04:05 shows "4 : 5".
        /// </summary>
        private async Task<bool> IsOutOfService()
        {
            IsBusy = true;
            OperationResult<Api.Internal.Entities.OutOfServiceResponse> resultOutOfservice = await _getOutOfService.Invoke(CancellationTokenSource.Token);
            IsBusy = false;
            if (resultOutOfservice != null && resultOutOfservice.Data != null && resultOutOfservice.Data.DaysOutOfService != null && resultOutOfservice.Data.DaysOutOfService.Any())
            {
                var listOutOfService = resultOutOfservice.Data.DaysOutOfService;
                var day = DateTime.Now.DayOfWeek;
                for (int i = 0; i < listOutOfService.Count; i++)
                {
                    if (listOutOfService[i].DayofWeek == day)
                    {
                        var hours = listOutOfService[i].Hours;
                        for (int j = 0; j < listOutOfService[i].Hours.Count; j++)
                        {
                            // Each window is rebuilt on today's date with seconds set to zero. A
                            // window whose end is earlier than its start therefore never contains
                            // the current time.
                            var since = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hours[j].Since.Hour, hours[j].Since.Minute, 0);
                            var to = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hours[j].To.Hour, hours[j].To.Minute, 0);
                            if (since < DateTime.Now && to > DateTime.Now)
                            {
                                Maintenancetxt = $"Estamos realizando tareas de mantenimiento hasta las {hours[j].To.Hour} : {hours[j].To.Minute}";
                                return true;
                            }
                        }

                        // Only the first schedule entry for today is checked; later entries for
                        // the same weekday are ignored.
                        break;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Clears all header states, then picks one from the debt summary in priority order: an
        /// invoice to pay, else owed invoices, else nothing pending.
        /// </summary>
        public async Task GetDebtHeader()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            IsHeaderEnable = false;
            ShowHaveNoPendings = false;
            ShowHaveDebts = false;
            Invoice = null;
            if(App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                OperationResult<DebtHeader> resultDebtHeader = await _getDebtHeader.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());

                if (resultDebtHeader != null && resultDebtHeader.IsSuccess && resultDebtHeader.Data != null)
                {
                    if (resultDebtHeader.Data.InvoicesToPay != null && resultDebtHeader.Data.InvoicesToPay.Any())
                    {
                        // Only the first invoice to pay is shown. A missing due date formats as
                        // the default DateTime, giving "VENCE 01/01".
                        var current = resultDebtHeader.Data.InvoicesToPay.First();
                        Invoice = new InvoiceComplete
                        {
                            HaveAutomaticDebit = resultDebtHeader.Data.HasAutomaticDebit,
                            FormattedDueDate = "VENCE " + current.DueDate.GetValueOrDefault().ToString("dd/MM"),
                            FormattedAmount = current.BalanceFormatted
                        };
                    }
                    else if (resultDebtHeader.Data.OwedInvoices != null && resultDebtHeader.Data.OwedInvoices.Any())
                    {
                        ShowHaveDebts = true;
                    }
                    else
                    {
                        ShowHaveNoPendings = true;
                    }

                    // The header is tappable only for an invoice to pay or owed debts, not when
                    // nothing is pending.
                    IsHeaderEnable = ShowHaveInvoiceToPay || ShowHaveDebts;
                }
                else
                {
                    // A failed or empty debt summary hides the whole header. A missing selected
                    // unit leaves the header shown with all states cleared.
                    ShowHeader = false;
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// A fresh CancellationTokenSource is made on each appearance because every service call
        /// reads its Token. The load runs without being awaited.
        /// </summary>
        public void OnAppearing()
        {
            this.CancellationTokenSource = new System.Threading.CancellationTokenSource();
            GetInvoiceData().ConfigureAwait(false);
        }
    }
}
