/*
 * Connects the consumptions XAML to a ConsumptionsViewModel from App.ServiceProvider and passes
 * page lifecycle to it. When the page disappears, the model's token source is cancelled and IsBusy
 * is dropped.
 */
using RennoVik.App.UI.Units.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsumptionsPage : ContentPage
    {
        private readonly ConsumptionsViewModel _viewModel;

        public ConsumptionsPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<ConsumptionsViewModel>();
            // If the provider yields null, BindingContext is null and the later OnAppearing call
            // throws NullReferenceException.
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
