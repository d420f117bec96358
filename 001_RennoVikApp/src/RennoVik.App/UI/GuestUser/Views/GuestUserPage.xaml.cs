/*
 * Code-behind that loads the page's XAML, then resolves the guest-user view model and sets it as
 * the binding context for the page's bindings.
 */
using RennoVik.App.UI.GuestUser.ViewModels;
using RennoVik.App.UI.GuestUser.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.GuestUser.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GuestUserPage : ContentPage
	{        
        private GuestUserViewModel _viewModel;
        public GuestUserPage()
		{
			InitializeComponent ();

            // Resolved from the app's service provider rather than constructed, so its routing
            // service comes from the provider.
            _viewModel = App.ServiceProvider.GetService<GuestUserViewModel>();
            BindingContext = _viewModel;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

        }
    }
}
