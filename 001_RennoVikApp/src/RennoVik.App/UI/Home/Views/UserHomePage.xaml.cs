/*
 * Runs the user home screen: it binds a view model from the app's service provider, toggles the
 * units section on home messages while visible, refreshes header invoice data, and stops view
 * model work on leaving.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Home.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Home.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserHomePage : ContentPage
    {
        private UserHomeViewModel _viewModel;

        public UserHomePage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<UserHomeViewModel>();

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // These subscriptions are removed in OnDisappearing, so each new appearance does not
            // stack duplicate handlers.
            MessagingCenter.Subscribe(this, "UpdateDisableHome",
               (GenericMessage obj) => { HomeMyUnits.IsVisible = false; });

            MessagingCenter.Subscribe(this, "UpdateHome",
               (GenericMessage obj) => { HomeMyUnits.IsVisible = true; });

            // Invoice data reloads only when the header's view model exists and is initialized;
            // the call is not awaited, so appearing is not held up.
            if (this.userhome_headerinvoice.ViewModel != null &&
                          this.userhome_headerinvoice.ViewModel.IsInitialized)
            {
                this.userhome_headerinvoice.ViewModel.GetInvoiceData().ConfigureAwait(false);
            }

            _viewModel.OnAppearing();
            userhome_headerinvoice.IsVisible = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<GenericMessage>(this, "UpdateDisableHome");
            MessagingCenter.Unsubscribe<GenericMessage>(this, "UpdateHome");
            // Cancelling stops the view model's pending work, and clearing IsBusy keeps the busy
            // state from carrying over to the next appearance.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
