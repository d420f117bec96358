/*
 * Code-behind that resolves the branch-office view model from the app service provider, binds it,
 * and hands it the page's web view. It forwards page appearance to the view model and clears
 * IsBusy when the web view finishes navigating.
 */
using RennoVik.App.Framework.Helpers;
using RennoVik.App.UI.UsefulData.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.UsefulData.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BranchOfficesPage : ContentPage
    {
        private BranchOfficeViewModel _viewModel;
        public BranchOfficesPage()
        {

            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<BranchOfficeViewModel>();
            this.BindingContext = _viewModel;
            // Must follow InitializeComponent, which is what assigns the XAML-named web view
            // field.
            _viewModel.WVBranchOffices = wvBranchOffices;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }


        private void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Navigation end, successful or not, is treated as the end of loading.
            _viewModel.IsBusy = false;
        }
    }
}
