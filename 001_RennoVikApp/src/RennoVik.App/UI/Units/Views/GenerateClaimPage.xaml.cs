/*
 * Page for GenerateClaimViewModel, resolved from App.ServiceProvider once in the constructor and
 * used as the BindingContext; the base handlers run before the model is notified on appearing and
 * disappearing.
 */
using RennoVik.App.UI.Units.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenerateClaimPage : ContentPage
    {
        private readonly GenerateClaimViewModel _viewModel;

        public GenerateClaimPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<GenerateClaimViewModel>();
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
            // Cancellation happens before IsBusy is cleared, so code reacting to the flag finds
            // the token already cancelled.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
