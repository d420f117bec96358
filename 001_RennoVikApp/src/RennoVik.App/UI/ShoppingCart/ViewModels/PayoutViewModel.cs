/*
 * View model for the payment gateway page. It receives the gateway address through the urlwebview
 * query value, inspects each URL the web view navigates to, and once a URL carries a known payment
 * result it logs that result and routes to the confirmation screen with it as payoutstatus. Cancel
 * and back buttons leave the payment flow for different shell routes. All handlers share the
 * IsBusy guard, so only one runs at a time.
 */
using System;
using BRILATIA.Framework.Libreria.Comun;
using RennoVik.App.Services.Interfaces;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Domain.Common;
using RennoVik.App.Domain.Account;
using Acr.UserDialogs;
using System.Resources;
using System.Threading.Tasks;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.Framework.Helpers;

namespace RennoVik.App.UI.ShoppingCart.ViewModels
{
    /// <summary>
    /// Shell fills UrlWebView from the urlwebview query value, as sent by the cart's payout
    /// navigation.
    /// </summary>
    [QueryProperty(nameof(UrlWebView), "urlwebview")]
    public class PayoutViewModel : BaseViewModel
    {

        private IRoutingService _routingService;
        private ICurrentConfiguration _currentConfiguration;
        private IUserDialogs _userDialogs;

        public PayoutViewModel(
            IRoutingService routingService,
            ICurrentConfiguration currentConfiguration,
            IUserDialogs userDialogs)
        {
            _routingService = routingService;
            _currentConfiguration = currentConfiguration;
            _userDialogs = userDialogs;
            CancelCommand = new Command(OnCancelClicked);
            BackCommand = new Command(OnBackClicked);
            // Label for this view model, set to PASARELA.
            ViewNameTelemetryInternal = "PASARELA";
        }

        public Command CancelCommand { get; }
        public Command BackCommand { get; }

        private string _urlWebView;
        public string UrlWebView
        {
            get { return _urlWebView; }
            set { SetProperty(ref _urlWebView, value); }
        }

        private async void OnCancelClicked()
        {
            if (IsBusy)
                return;
            IsBusy = true;            
            // The user id is interpolated with a null-conditional, so with no current user the
            // event is still logged with an empty id.
            TelemetryHelper.Beat(this, $"BTN_CANCELAR", $"{App.ActualUser?.UserId}");
            if (App.ActualUser != null)
            {
                // Popping to root first discards pages pushed onto the current navigation stack;
                // the absolute "///" route then switches to the home tab.
                await Shell.Current.Navigation.PopToRootAsync();
                await _routingService.NavigateTo("///main/userhome");
            }
            IsBusy = false;
        }

        private async void OnBackClicked()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            TelemetryHelper.Beat(this, $"BTN_ATRAS", $"{App.ActualUser?.UserId}");
            if (App.ActualUser != null)
            {
                // Same reset as cancel, but ends on the units route instead of user home.
                await Shell.Current.Navigation.PopToRootAsync();
                await _routingService.NavigateTo("///main/myunits");
            }
            IsBusy = false;
        }

        public async Task OnNavigating(string url)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // A URL is treated as a gateway return only if it contains "external_reference"; all
            // checks are case-sensitive substring tests anywhere in the URL.
            if (url.Contains("external_reference"))
            {
                if (url.Contains("PagoAprobado") || url.Contains("PagoRechazado") || url.Contains("PagoPendiente"))
                {
                    // The order decides ties: a URL containing both "PagoAprobado" and
                    // "PagoPendiente" is routed as approved. A return URL with none of the three
                    // words is ignored.
                    if (url.Contains("PagoAprobado"))
                    {
                        TelemetryHelper.Beat(this, $"ESTADO_PAGO", "PagoAprobado");
                        await _routingService.NavigateTo("///myunits/payoutconfirm?payoutstatus=PagoAprobado");
                    }
                    else if (url.Contains("PagoRechazado"))
                    {
                        TelemetryHelper.Beat(this, $"ESTADO_PAGO", "PagoRechazado");
                        await _routingService.NavigateTo("///myunits/payoutconfirm?payoutstatus=PagoRechazado");
                    }
                    else if (url.Contains("PagoPendiente"))
                    {
                        TelemetryHelper.Beat(this, $"ESTADO_PAGO", "PagoPendiente");
                        await _routingService.NavigateTo("///myunits/payoutconfirm?payoutstatus=PagoPendiente");
                    }
                }
            }
            // IsBusy is cleared whether or not a status matched, so later navigations are examined
            // again.
            IsBusy = false;
        }

        internal void OnAppearing()
        {
            // Marks the view model busy when the page appears; while IsBusy stays true,
            // OnNavigating and both button handlers return at their guards.
            IsBusy = true;
        }

    }
}
