/*
 * Backs a view with one command that routes the app to the claims tab, and sets the inherited
 * ShowPhone flag to true when constructed.
 */
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.Services.Interfaces;
using Xamarin.Forms;

namespace RennoVik.App.UI.MyFormalities.ViewModels
{
    public class MyFormalitiesViewModel : BaseViewModel
    {
        private IRoutingService _routingService;
        public Command ClaimCommand { get; }
        public MyFormalitiesViewModel(IRoutingService routingService)
        {
            _routingService = routingService;
            // The tabroute query parameter in the route string picks the claims tab within the
            // unittab route.
            ClaimCommand = new Command(async () => await _routingService.NavigateTo("unittab?tabroute=claims"));

            ShowPhone = true;
        }
        public void OnAppearing()
        {

        }
    }
}
