/*
 * Shows one notification through a NotificationDetailViewModel from App.ServiceProvider. The
 * constructor that takes an id chains to the parameterless one and then stores the id on the model
 * before the page can appear, so OnAppearing already sees it.
 */
using RennoVik.App.UI.Notifications.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Notifications.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailPage : ContentPage
    {
        private readonly NotificationDetailViewModel _viewModel;

        public NotificationDetailPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<NotificationDetailViewModel>();
            BindingContext = _viewModel;
        }

        public NotificationDetailPage(string id) : this()
        {
            // The parameterless constructor leaves NotificacionId unassigned; only this overload
            // sets it.
            _viewModel.NotificacionId = id;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
