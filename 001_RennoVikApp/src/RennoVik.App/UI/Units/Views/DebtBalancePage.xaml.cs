/*
 * Binds this Xamarin.Forms page to a view model taken from the app's service provider. While the
 * page is visible, two MessagingCenter messages drive the view model: one starts debt-balance
 * generation and the other reloads invoice data. On disappearing, the page drops both
 * subscriptions, cancels the view model's token source and clears its busy flag.
 */
using RennoVik.App.Domain;
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Units.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebtBalancePage : ContentPage
    {
        private DebtBalanceViewModel _viewModel;
        
        public DebtBalancePage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<DebtBalanceViewModel>();
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<GenericMessage>(this, "ConfirmGenerateDebtBalance", obj =>
            {
                // The returned task is not awaited, so the handler returns while generation is
                // still running.
                _viewModel.GenerateDebtBalance().ConfigureAwait(false);
            });
            
            MessagingCenter.Subscribe<GenericMessage>(this, "UpdateDebtBalance", obj =>
            {
                _viewModel.GetInvoiceData().ConfigureAwait(false);
            });

            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Subscriptions last only while the page is visible, so messages sent while it is
            // hidden are ignored.
            MessagingCenter.Unsubscribe<GenericMessage>(this, "ConfirmGenerateDebtBalance");
            MessagingCenter.Unsubscribe<GenericMessage>(this, "UpdateDebtBalance");

            // Signals cancellation to any work holding a token from this source.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
