/*
 * Code-behind for the registration page: each constructor resolves the view model from the app's
 * service provider and makes it the binding context. When the page appears, the name fields are
 * locked if this is a social registration and both names are already filled in. Leaving the page
 * cancels the view model's token source and clears the busy state. Any text or checkbox change
 * re-runs form validation.
 */
using RennoVik.App.UI.Registration.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Registration.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        private RegistrationViewModel _viewModel;

        public RegistrationPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<RegistrationViewModel>();
            BindingContext = _viewModel;
        }

        /// <summary>
        /// Sets the social flag after binding, so OnAppearing can read it when deciding whether to
        /// lock the name fields.
        /// </summary>
        public RegistrationPage(bool isSocialRegistration)
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<RegistrationViewModel>();
            BindingContext = _viewModel;
            _viewModel.IsSocialRegistration = isSocialRegistration;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.Android)
            {
                st_checkbox_tc.BackgroundColor = Color.White;
            }
            // Runs before the check below so that anything it puts into ClientModel counts towards
            // locking the fields.
            _viewModel.OnAppearing();

            // Locks only when both names are present; if either is empty, both fields stay
            // editable.
            if (_viewModel.IsSocialRegistration &&
                !string.IsNullOrEmpty(_viewModel.ClientModel.Name) &&
                !string.IsNullOrEmpty(_viewModel.ClientModel.SurName))
            {
                entryName.TextColor = Color.LightGray;
                entryName.IsEnabled = false;

                entrySurname.TextColor = Color.LightGray;
                entrySurname.IsEnabled = false;
            }
            else
            {
                entryName.TextColor = Color.Black;
                entryName.IsEnabled = true;

                entrySurname.TextColor = Color.Black;
                entrySurname.IsEnabled = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancels the view model's pending work that uses this token source, since the page is
            // no longer shown.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }

        void CustomEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            _viewModel.CheckValidForm();
        }

        void CheckBox_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            _viewModel.CheckValidForm();
        }
    }
}
