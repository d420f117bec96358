/*
 * Code-behind for the credit-card form: takes CreditCardViewModel from the service provider as
 * binding context and hands it the page's appearing, disappearing and text-change events.
 */
using RennoVik.App.UI.UnitPreferences.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.UnitPreferences.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditCardPage : ContentPage
    {
        CreditCardViewModel _viewModel;

        public CreditCardPage()
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService<CreditCardViewModel>();
            this.BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving the page cancels the view model's current token source and clears IsBusy.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }

        private void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each text change asks the view model to revalidate the form.
            _viewModel.CheckValidForm();
        }
    }
}
