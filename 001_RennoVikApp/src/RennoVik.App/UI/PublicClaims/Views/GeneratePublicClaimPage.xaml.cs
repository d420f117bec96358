/*
 * Hosts the claim form and map. The constructor resolves the view model from the service provider,
 * binds it, and hands it the map and motive label built from the XAML. On appearing, the page
 * subscribes to "RequestPermissionsResult" messages and forwards each dictionary to the view
 * model. On disappearing, it unsubscribes, cancels the view model's token source, clears IsBusy
 * and records that it has disappeared. Map property changes feed the visible region's centre back
 * into the view model.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.PublicClaims.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.PublicClaims.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneratePublicClaimPage : ContentPage
    {
        private bool isDisappearingClaim;

        private GeneratePublicClaimViewModel _viewModel;
        public GeneratePublicClaimPage()
        {
            _viewModel = App.ServiceProvider.GetService<GeneratePublicClaimViewModel>();
            BindingContext = _viewModel;
            InitializeComponent();
            // The motiveLabel and mapa fields only exist once InitializeComponent has built the
            // XAML tree, so these hand-offs must come after it.
            _viewModel.MotiveLabel = motiveLabel;
            Init();
        }

        private void Init()
        {
            _viewModel.Mapa = mapa;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<GenericMessage, System.Collections.Generic.Dictionary<string, int>>(this, "RequestPermissionsResult", (sender, args) =>
            {
                _viewModel.RequestPermissionsResult(args);
            });

            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<GenericMessage, System.Collections.Generic.Dictionary<string, int>>(this, "RequestPermissionsResult");
            MessagingCenter.Unsubscribe<GenericMessage, RennoVik.App.Domain.Claims.ClaimFormalityModel>(_viewModel, "ClaimTypeSelected");

            base.OnDisappearing();
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
            // Never reset to false, so from here on every later OnSetLocationClicked call made by
            // the map handler receives true.
            isDisappearingClaim = true;
        }

        private void mapa_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var mapa = ((Xamarin.Forms.Maps.Map)sender);
            // The handler fires for every map property change, and VisibleRegion is null until the
            // map has a region, so those early calls are skipped.
            if(mapa != null && mapa.VisibleRegion != null)
            {
                _viewModel.MapInitialPosition = new Xamarin.Forms.Maps.Position(mapa.VisibleRegion.Center.Latitude, mapa.VisibleRegion.Center.Longitude);

                if (!_viewModel.FirstPositionSet)
                {
                    _viewModel.OnSetLocationClicked(this.isDisappearingClaim);
                    _viewModel.CheckValidSteps();
                    _viewModel.FirstPositionSet = false;
                }

                _viewModel.FirstPositionSet = false;
            }
                
        }

        private void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Step validity is recomputed on every keystroke.
            _viewModel.CheckValidSteps();
        }
    }
}
