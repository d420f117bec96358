/*
 * Detail page for a ClaimModel: the constructor hands the claim and the XAML map control to a
 * PublicClaimDetailViewModel from App.ServiceProvider before binding, and page lifecycle events
 * are forwarded to that model.
 */
using RennoVik.App.Domain.Claims;
using RennoVik.App.UI.PublicClaims.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.PublicClaims.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicClaimDetailPage : ContentPage
    {
        private readonly PublicClaimDetailViewModel _viewModel;

        public PublicClaimDetailPage(ClaimModel claim)
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<PublicClaimDetailViewModel>();
            _viewModel.PublicClaimRequest = claim;
            // InitializeComponent assigns map, so this line must stay after that call or the model
            // would receive null.
            _viewModel.Map = map;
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
