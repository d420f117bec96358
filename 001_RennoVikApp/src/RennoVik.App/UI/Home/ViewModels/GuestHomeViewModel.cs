/*
 * Adds nothing to HomeViewModel's behavior. The routing service goes to the base constructor and
 * into a private copy, and the OnAppearing hook has an empty body.
 */
namespace RennoVik.App.UI.Home.ViewModels
{
    #region Usings

    using RennoVik.App.Services.Interfaces;

    #endregion

    public class GuestHomeViewModel : HomeViewModel
    {
        #region Fields

        private IRoutingService _routingService;

        #endregion

        #region Constructors

        public GuestHomeViewModel(
            IRoutingService routingService) :
            base(routingService)
        {
            _routingService = routingService;
        }

        #endregion

        #region Methods

        public void OnAppearing()
        {

        }

        #endregion
    }
}
