/*
 * Code-behind for a Xamarin.Forms page that resolves its view model from the app's service
 * provider, binds it to the page and forwards each appearance to it.
 */
using RennoVik.App.UI.ShoppingCart.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.ShoppingCart.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayoutConfirmPage : ContentPage
    {
        private PayoutConfirmViewModel _viewModel;

        public PayoutConfirmPage()
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService<PayoutConfirmViewModel>();

            // XAML bindings evaluate against this context, so the view model must be resolved
            // before it is assigned here.
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnAppearing();
        }
    }
}
