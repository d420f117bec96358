using RennoVik.App.UI.Base.ViewModels;
using System;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Base.Views
{
    /// <summary>
    /// Popup para seleccionar de una lista con diferentes opciones.
    /// Usa como BindingContext un objeto <see cref="OptionSelectionViewModel"/>
    /// que contiene las opciones en la propiedad SearchResultItems.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionSelectionPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private OptionSelectionViewModel _viewModel;

        public event EventHandler<Object> OnCloseEvent;

        public OptionSelectionPopup()
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService<OptionSelectionViewModel>();

            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so the view model's appearing logic repeats each time the
            // popup is shown.
            _viewModel.OnAppearing();
        }
    }
}
