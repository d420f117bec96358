/*
 * Notifications screen code-behind. It takes NotificationsViewModel from App.ServiceProvider as
 * its binding context and forwards appearing and disappearing to it.
 */
using RennoVik.App.UI.Notifications.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Notifications.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        private readonly NotificationsViewModel _viewModel;

        public NotificationsPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<NotificationsViewModel>();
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
            // Cancelling stops the view model's pending work on that token once the page is left,
            // and IsBusy is then cleared so no busy state lingers.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
