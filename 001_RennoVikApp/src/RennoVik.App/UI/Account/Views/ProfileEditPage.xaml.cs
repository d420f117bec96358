/*
 * Hosts the profile edit form, with a view model taken from the app service provider as its
 * binding context. The page passes its appearance and each entry edit on to that view model.
 */
using RennoVik.App.UI.Account.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Account.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileEditPage : ContentPage
    {
        private readonly ProfileEditViewModel _viewModel;
        public ProfileEditPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<ProfileEditViewModel>();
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

        /// <summary>
        /// Each keystroke in an entry wired to this handler re-checks the whole form, so the form's
        /// validity tracks the current text.
        /// </summary>
        private void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.CheckValidForm();
        }
    }
}
