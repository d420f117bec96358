/*
 * Creates the terms view model from the service provider, binds it, and passes the page's
 * appearing and disappearing on to it. Appearing starts the load, and disappearing cancels it.
 */
using RennoVik.App.UI.TermsAndConditions.TermsViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.TermsAndConditions.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsPage : ContentPage
    {
        private TermsViewModel _viewModel;
        public TermsPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<TermsViewModel>();
            BindingContext = _viewModel;
            term_close.IsVisible = false;
        }
        public TermsPage(bool isModal)
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<TermsViewModel>();
            BindingContext = _viewModel;
            // If isModal is false, the close button keeps whatever visibility the XAML gives it.
            if (isModal)
            {
                term_close.IsVisible = true;
            }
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
            // Clearing the flag here lets the next appearance load again instead of returning
            // early at the busy check.
            _viewModel.IsBusy = false;
        }

    }
}
