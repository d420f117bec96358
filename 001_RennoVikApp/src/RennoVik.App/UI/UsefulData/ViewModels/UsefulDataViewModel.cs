/*
 * Backs a menu of useful-data sections. Each command sets a section title and asks the routing
 * service to open the tab page, with a tabroute query that names the section. All handlers share
 * IsBusy as a guard, so a tap that comes while a navigation is still being awaited is ignored.
 * IsBusy is cleared once the await completes. The constructor also turns on ShowPhone.
 */
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using System;
using Xamarin.Forms;

namespace RennoVik.App.UI.UsefulData.ViewModels
{
    public class UsefulDataViewModel : BaseViewModel
    {
        private IRoutingService _routingService;

        public Command BranchOfficesCommand { get; }
        public Command ServiceStateCommand { get; }
        public Command ContactCommand { get; }
        public Command PaymentOptionsCommand { get; }
        public Command TittleCommand { get; }
        public string Titletxt { get; private set; }

        public UsefulDataViewModel(IRoutingService routingService)
        {
            _routingService = routingService;
            BranchOfficesCommand = new Command(OnBranchOfficesClicked);
            ServiceStateCommand = new Command(OnServiceStateClicked);
            ContactCommand = new Command(OnContactClicked);
            PaymentOptionsCommand = new Command(OnPaymentOptionsClicked);
            TittleCommand = new Command(OnPaymentOptionsClicked);

            ShowPhone = true;
        }

        /// <summary>
        /// Every handler follows the same pattern: return if busy, set busy, set the title, await
        /// navigation, then clear busy. The route value must match a case in the tab page's switch.
        /// </summary>
        private async void OnBranchOfficesClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            Titletxt = "Sucursales";
            // The tab page unescapes this tabroute value and maps branchoffices to its first
            // child.
            await _routingService.NavigateTo("usefuldatatab?tabroute=branchoffices");

            IsBusy = false;
        }

        private async void OnServiceStateClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            Titletxt = "Estado del Servicio";
            await _routingService.NavigateTo("usefuldatatab?tabroute=servicestate");

            IsBusy = false;
        }

        private async void OnContactClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            Titletxt = "Contacto";
            await _routingService.NavigateTo("usefuldatatab?tabroute=contact");

            IsBusy = false;
        }

        private async void OnPaymentOptionsClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            Titletxt = "Formas de Pago";
            await _routingService.NavigateTo("usefuldatatab?tabroute=paymentoptions");

            IsBusy = false;
        }

        public void OnAppearing()
        {
        }
    }
}
