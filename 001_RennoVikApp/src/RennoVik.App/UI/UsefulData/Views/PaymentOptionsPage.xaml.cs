/*
 * Builds the XAML-defined payment options page and binds it to a view model taken from the app's
 * service provider.
 */
using RennoVik.App.UI.UsefulData.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.UsefulData.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentOptionsPage : ContentPage
    {
        private PaymentOptionsViewModel _viewModel;

        public PaymentOptionsPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<PaymentOptionsViewModel>();
            // XAML bindings resolve their paths against this view model from here on.
            BindingContext = _viewModel;
        }
    }
}
