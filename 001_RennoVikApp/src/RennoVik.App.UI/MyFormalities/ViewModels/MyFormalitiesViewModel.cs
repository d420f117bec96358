using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.Services.Interfaces;
using Xamarin.Forms;

namespace RennoVik.App.UI.MyFormalities.ViewModels
{
    public class MyFormalitiesViewModel : BaseViewModel
    {
        private IRoutingService _routingService;
        public MyFormalitiesViewModel(IRoutingService routingService)
        {
            _routingService = routingService;

            ShowPhone = true;
        }
        public void OnAppearing()
        {

        }
    }
}
