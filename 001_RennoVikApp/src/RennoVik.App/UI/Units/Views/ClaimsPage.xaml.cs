/*
 * Binds the page to a claims view model from the app's service provider and, while visible,
 * listens for "UpdateFilterUnit" messages carrying a Unit. Each message selects that unit, shows
 * the list, gives the view model a fresh cancellation source and starts loading claims. Leaving
 * the page unsubscribes, cancels that source and clears the busy flag.
 */
using System;
using System.Threading;
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Units.ViewModels;
using RennoVik.Core.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimsPage : ContentPage
    {
        private ClaimsViewModel _viewModel;

        public ClaimsPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            _viewModel = App.ServiceProvider.GetService<ClaimsViewModel>();

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and unsubscribing in OnDisappearing keeps one handler registered
            // per visible appearance.
            MessagingCenter.Subscribe<GenericMessage, Unit>(this, "UpdateFilterUnit", (sender, args) =>
            {
                _viewModel.SelectedUnit = args;
                _viewModel.SelectedUnitLabel = args.Descripcion;
                _viewModel.ShowList = true;
                // A new source is needed because disappearing cancels the previous one, and a
                // cancelled source stays cancelled.
                _viewModel.CancellationTokenSource = new CancellationTokenSource();
                // The call is not awaited, so the handler returns at once while claims load.
                _viewModel.GetClaims().ConfigureAwait(false);
            });

            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<GenericMessage, Unit>(this, "UpdateFilterUnit");
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
