/*
 * View model for the payment result screen. Shell navigation fills PayoutStatus from the
 * payoutstatus query value, and its setter turns one of three status strings into three visibility
 * flags that select which result block is shown. ConfirmCommand sends a signed-in user to the
 * units route.
 */
using System;
using BRILATIA.Framework.Libreria.Comun;
using RennoVik.App.Services.Interfaces;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Domain.Common;
using Acr.UserDialogs;
using System.Resources;
using RennoVik.App.UI.Base.ViewModels;

namespace RennoVik.App.UI.ShoppingCart.ViewModels
{
    /// <summary>
    /// Maps the query key payoutstatus to PayoutStatus; for example the route
    /// "///myunits/payoutconfirm?payoutstatus=PagoRechazado" sets it to "PagoRechazado".
    /// </summary>
    [QueryProperty(nameof(PayoutStatus), "payoutstatus")]
    public class PayoutConfirmViewModel : BaseViewModel
    {

        private IRoutingService _routingService;
        private ICurrentConfiguration _currentConfiguration;
        private IUserDialogs _userDialogs;

        public PayoutConfirmViewModel(IRoutingService routingService, ICurrentConfiguration currentConfiguration, IUserDialogs userDialogs)
        {
            _routingService = routingService;
            _currentConfiguration = currentConfiguration;
            _userDialogs = userDialogs;
            ConfirmCommand = new Command(OnConfirmClicked);
        }

        public Command ConfirmCommand { get; }

        private string _payoutStatus;
        public string PayoutStatus
        {
            get { return _payoutStatus; }
            set
            {
                // The flags are recomputed on every set with exact, case-sensitive comparisons, so
                // at most one is true; "PagoRechazado" gives false, true, false, while null or any
                // other string leaves all three false and shows no result block.
                ShowPayoutApproved = value == "PagoAprobado";
                ShowPayoutRejected = value == "PagoRechazado";
                ShowPayoutPending = value == "PagoPendiente";
                SetProperty(ref _payoutStatus, value);
            }
        }

        private bool _showPayoutApproved;
        public bool ShowPayoutApproved
        {
            get { return _showPayoutApproved; }
            set { SetProperty(ref _showPayoutApproved, value); }
        }

        private bool _showPayoutRejected;
        public bool ShowPayoutRejected
        {
            get { return _showPayoutRejected; }
            set { SetProperty(ref _showPayoutRejected, value); }
        }

        private bool _showPayoutPending;
        public bool ShowPayoutPending
        {
            get { return _showPayoutPending; }
            set { SetProperty(ref _showPayoutPending, value); }
        }

        private async void OnConfirmClicked()
        {
            // IsBusy guard drops repeated taps while navigation is still running.
            if (IsBusy)
                return;
            IsBusy = true;
            // With no current user nothing navigates; the command only clears IsBusy.
            if (App.ActualUser != null)
            {
                await _routingService.NavigateTo("///myunits");
            }
            IsBusy = false;
        }

        internal void OnAppearing()
        {

        }

    }
}
