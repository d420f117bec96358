/*
 * Base for the guest and user home view models. It stores the routing service and switches on the
 * inherited ShowPhone flag when constructed.
 */
namespace RennoVik.App.UI.Home.ViewModels
{
    #region Usings

    using RennoVik.App.Services.Interfaces;
    using RennoVik.App.UI.Base.ViewModels;

    #endregion

    public class HomeViewModel : BaseViewModel
    {
        #region Fields

        private IRoutingService _routingService;

        #endregion

        #region Constructors

        public HomeViewModel(IRoutingService routingService)
        {
            _routingService = routingService;

            ShowPhone = true;
        }

        #endregion
    }
}
