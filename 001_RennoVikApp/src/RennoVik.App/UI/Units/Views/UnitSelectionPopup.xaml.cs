/*
 * Rg.Plugins popup bound to a UnitSelectionViewModel from App.ServiceProvider, with the
 * constructor's updateActualUnit flag passed to the model before binding. Only OnAppearing is
 * forwarded, because there is no disappearing override.
 */
using RennoVik.App.UI.Units.ViewModels;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnitSelectionPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private UnitSelectionViewModel _viewModel;

        public UnitSelectionPopup(bool updateActualUnit)
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService<UnitSelectionViewModel>();
            // The flag is set before BindingContext, so bindings are first evaluated with it in
            // place.
            _viewModel.UpdateActualUnit = updateActualUnit;

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnAppearing();
        }
    }
}
