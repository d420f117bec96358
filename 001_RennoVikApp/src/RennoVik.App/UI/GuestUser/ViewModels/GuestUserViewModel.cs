/*
 * Backs the guest-user screen, whose one command moves the app to the useful-data route through
 * the injected routing service, using the busy flag to ignore taps while a navigation is running.
 */
using System;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using Xamarin.Forms;

namespace RennoVik.App.UI.GuestUser.ViewModels
{
    public class GuestUserViewModel : BaseViewModel
    {
        private IRoutingService _routingService;
        public Command UsefulDataCommand { get; }

        public GuestUserViewModel(IRoutingService routingService)
        {
            _routingService = routingService;
            UsefulDataCommand = new Command(OnUsefulDataCommandClicked);
            ViewNameTelemetryInternal = "USUARIO_INVITADO";
            this.ShowPhone = true;
        }

        private async void OnUsefulDataCommandClicked(object obj)
        {
            // A second tap during a pending navigation returns here instead of starting another
            // one.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await _routingService.NavigateTo("//usefuldata");
            IsBusy = false;

        }
    }
}
