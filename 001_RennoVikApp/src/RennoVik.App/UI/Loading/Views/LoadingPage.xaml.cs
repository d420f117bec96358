/*
 * Binds the loading view to a LoadingViewModel resolved from the app's service provider. It calls
 * the view model's Init each time the page appears. When the page disappears, it cancels the view
 * model's token source and clears its busy flag.
 */
using RennoVik.App.UI.Loading.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Loading.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentPage
    {
        LoadingViewModel _viewModel;
        public LoadingPage()
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService<LoadingViewModel>();

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.Init();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
