/*
 * Builds a page from compiled XAML and binds it to a UsefulDataViewModel taken from the app's
 * service provider.
 */
using RennoVik.App.UI.UsefulData.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.UsefulData.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class UsefulDataPage : ContentPage
    {
        private UsefulDataViewModel _viewModel;

        public UsefulDataPage()
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService <UsefulDataViewModel> ();
            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            BindingContext = _viewModel;
        }
    }
}
