/*
 * Hosts the public claim list. A PublicClaimListViewModel from App.ServiceProvider is the
 * BindingContext, OnAppearing is delegated to it, and OnDisappearing cancels its
 * CancellationTokenSource and resets IsBusy.
 */
using RennoVik.App.UI.PublicClaims.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.PublicClaims.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicClaimListPage : ContentPage
    {
        private readonly PublicClaimListViewModel _viewModel;

        public PublicClaimListPage()
        {
            InitializeComponent();
            // InitializeComponent runs first so the XAML tree exists; bindings resolve against the
            // model once BindingContext is set on the next line.
            _viewModel = App.ServiceProvider.GetService<PublicClaimListViewModel>();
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
