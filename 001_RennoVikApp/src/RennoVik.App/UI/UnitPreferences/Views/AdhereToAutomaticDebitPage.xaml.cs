/*
 * Automatic-debit enrolment screen code-behind. It resolves AdhereToAutomaticDebitViewModel from
 * App.ServiceProvider, binds it, and forwards OnAppearing to it.
 */
using RennoVik.App.UI.UnitPreferences.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.UnitPreferences.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdhereToAutomaticDebitPage : ContentPage
    {
        private readonly AdhereToAutomaticDebitViewModel _viewModel;

        public AdhereToAutomaticDebitPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<AdhereToAutomaticDebitViewModel>();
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
            // On leaving, the view model's token source is cancelled so its running calls stop,
            // and IsBusy is reset to false.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
