/*
 * Lets the user choose between the credit-card and bank-account debit flows, and checks whether
 * the selected unit has unpaid debts. OnAppearing creates a fresh cancellation token and starts
 * GetHaveDebts without awaiting it. The two commands only log a telemetry beat and navigate to the
 * "creditcard" or "bankaccount" route. All three share the base IsBusy flag as a guard, so a tap
 * while the debt check runs is ignored, and the debt check is skipped while a navigation is in
 * progress.
 */
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UseCases.MyUnits;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.UnitPreferences.ViewModels
{
    public class AdhereToAutomaticDebitViewModel: BaseViewModel
    {
        GetDebtHeader _getDebtHeader;
        IRoutingService _routingService;

        public Command CreditCardCommand { get; }
        public Command BankAccountCommand { get; }

        public AdhereToAutomaticDebitViewModel(GetDebtHeader getDebtHeader, IRoutingService routingService)
        {
            _getDebtHeader = getDebtHeader;
            _routingService = routingService;

            CreditCardCommand = new Command(OnCreditCardClicked);
            BankAccountCommand = new Command(OnBankAccountClicked);

            ShowPhone = true;

            this.ViewNameTelemetryInternal = "DEBITO_AUTOMATICO";
        }

        /// <summary>
        /// Backing field for ShowHaveDebts; it starts false and only the debt check sets it.
        /// </summary>
        bool _showHaveDebts;
        public bool ShowHaveDebts
        {
            get { return _showHaveDebts; }
            set { SetProperty(ref _showHaveDebts, value); }
        }

        /// <summary>
        /// When click on credit card button.
        /// </summary>
        private async void OnCreditCardClicked()
        {
            if (this.IsBusy)
                return;

            this.IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_TARJETACREDITO", "");

            // IsBusy stays true until the navigation call finishes, so repeated taps during the
            // transition do nothing.
            await _routingService.NavigateTo("creditcard");

            this.IsBusy = false;
        }

        /// <summary>
        /// When click on bank account button.
        /// </summary>
        private async void OnBankAccountClicked()
        {
            if (this.IsBusy)
                return;

            this.IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_CAJAAHORRO_CC", "");

            await _routingService.NavigateTo("bankaccount");

            this.IsBusy = false;
        }

        /// <summary>
        /// Have debts?
        /// </summary>
        /// <returns></returns>
        public async Task GetHaveDebts()
        {
            if (this.IsBusy)
                return;

            this.IsBusy = true;

            // Cleared first so that a true value from an earlier appearance does not survive a
            // failed or empty lookup.
            this.ShowHaveDebts = false;

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                var result = await _getDebtHeader.Invoke(CancellationTokenSource.Token,
                    App.ActualUser.SelectedUnit.Numero.ToString());

                // Set only when the call succeeded and returned at least one owed invoice; a null
                // result, a failure or an empty list leaves it false.
                if (result != null && result.IsSuccess && result.Data != null && result.Data.OwedInvoices != null && result.Data.OwedInvoices.Any())
                    this.ShowHaveDebts = true;
            }

            this.IsBusy = false;
        }

        internal void OnAppearing()
        {
            // Each appearance gets a new token source for the debt lookup that follows.
            this.CancellationTokenSource = new System.Threading.CancellationTokenSource();
            GetHaveDebts()
                .ConfigureAwait(false);
        }
    }
}
