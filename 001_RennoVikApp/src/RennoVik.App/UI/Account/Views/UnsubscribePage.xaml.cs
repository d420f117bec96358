/*
 * Code-behind for UnsubscribeViewModel: the model comes from App.ServiceProvider after
 * InitializeComponent and serves as the BindingContext, while appearing and disappearing are
 * forwarded to it.
 */
using RennoVik.App.UI.Account.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Account.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnsubscribePage : ContentPage
    {
        private readonly UnsubscribeViewModel _viewModel;

        public UnsubscribePage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<UnsubscribeViewModel>();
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
            // Xamarin.Forms also raises OnDisappearing when another page is pushed on top, so this
            // cancellation is not limited to removing the page.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
