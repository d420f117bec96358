/*
 * Ties the compiled reset-password XAML to a ResetPasswordViewModel from App.ServiceProvider,
 * which becomes the BindingContext, and relays page lifecycle events to that model.
 */
using RennoVik.App.UI.Account.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Account.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {
        private readonly ResetPasswordViewModel _viewModel;

        public ResetPasswordPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<ResetPasswordViewModel>();
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancelling signals any work that uses the model's token source to stop. IsBusy is
            // then forced to false so the flag is not left true after the page goes away.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
