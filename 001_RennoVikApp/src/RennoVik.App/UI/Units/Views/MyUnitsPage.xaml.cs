/*
 * Resolves the page's view model from the app's service provider and binds to it. Each appearance
 * refreshes the header's invoice data once that header's view model is initialized, listens for
 * unit-change messages to show the selected unit and the menu, then hands off to the view model;
 * disappearing stops listening, cancels pending work and clears the busy flag.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Units.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyUnitsPage : ContentPage
    {
        MyUnitsViewModel _viewModel;
        public MyUnitsPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<MyUnitsViewModel>();
            this.BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (myunits_headerinvoice.ViewModel != null && myunits_headerinvoice.ViewModel.IsInitialized)
            {
                myunits_headerinvoice.ViewModel.GetInvoiceData().ConfigureAwait(false);
            }

            // Subscribed on every appearance and removed in OnDisappearing, so the handler doesn't
            // pile up across visits.
            MessagingCenter.Subscribe<GenericMessage>(this, "UpdateSelectedUnit", (obj) =>
            {
                if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
                {
                    _viewModel.SelectedUnit = App.ActualUser.SelectedUnit.Descripcion;
                    _viewModel.ShowMenu = true;
                }
            });

            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<GenericMessage>(this, "UpdateSelectedUnit");

            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
