/*
 * Binds this compiled XAML page to a ProfileViewModel from App.ServiceProvider and relays
 * lifecycle events to it: appearing runs the model's OnAppearing, and disappearing cancels its
 * token source and clears IsBusy.
 */
using RennoVik.App.UI.Account.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Account.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        private readonly ProfileViewModel _viewModel;

        public ProfilePage()
        {
            InitializeComponent();
            // The model is resolved once per page instance, so every appear and disappear cycle of
            // this page acts on the same view model.
            _viewModel = App.ServiceProvider.GetService<ProfileViewModel>();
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
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
