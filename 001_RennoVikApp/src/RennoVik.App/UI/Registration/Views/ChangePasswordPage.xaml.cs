/*
 * Code-behind for a password-change screen: it resolves its view model from the app's service
 * provider, binds to it, and forwards lifecycle and text-change events to it, so all form logic
 * lives in the view model.
 */
using System.Net.Http;
using System.Resources;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Registration.ViewModels;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Membresia.Entidades.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Registration.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        private ChangePasswordViewModel _viewModel;
        public ChangePasswordPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<ChangePasswordViewModel>();
            BindingContext = _viewModel;
        }
        
        /// <summary>
        /// Same setup as the parameterless constructor, then passes urlToken to the view model; the
        /// token is set after binding, so the view model already has its binding context when the
        /// value arrives.
        /// </summary>
        public ChangePasswordPage(string urlToken)
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<ChangePasswordViewModel>();
            BindingContext = _viewModel;
            _viewModel.UrlToken = urlToken;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancels the view model's shared token source so pending work using its token can
            // stop, and clears IsBusy so a busy state left by interrupted work does not carry
            // over.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }

        private void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every text change in a bound entry re-runs form validation, keeping validity current
            // on each keystroke.
            _viewModel.CheckValidForm();
        }


    }
}
