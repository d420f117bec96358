/*
 * Login page code-behind that takes its view model and two user-config use cases from the app
 * service provider, then binds the view model to the page. While the page is visible it handles
 * "ShowIsBusy" and "HideIsBusy" messages by setting the view model's busy flag. On disappearing it
 * removes those handlers, cancels the view model's token source and clears the busy flag. Each
 * time the page appears it loads the stored user config and, when the fingerprint check returns
 * true, shows the touch-ID row and syncs the switch with the stored setting.
 */
using RennoVik.App.Framework.Behavior;
using RennoVik.App.UI.Login.ViewModels;
using RennoVik.App.UseCases.Account;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RennoVik.App.Domain.Common;
using Xamarin.Essentials;
using System.Threading;
using Acr.UserDialogs;

namespace RennoVik.App.UI.Login.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        readonly LoginViewModel _viewModel;
       
        readonly GetUserConfig _getUserConfig;

        readonly UpdateUserConfig _updateUserConfig;

        public LoginPage()
        {
            InitializeComponent();
            // Every service is resolved before the binding context is set, so bindings never see a
            // null view model.
            _viewModel = App.ServiceProvider.GetService<LoginViewModel>();
            _getUserConfig = App.ServiceProvider.GetService<GetUserConfig>();
            _updateUserConfig = App.ServiceProvider.GetService<UpdateUserConfig>();
            this.BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // These subscriptions are removed in OnDisappearing, so each appearance adds one
            // handler per message rather than stacking duplicates.
            MessagingCenter.Subscribe<GenericMessage>(this, "ShowIsBusy", (obj) =>
            {
                _viewModel.IsBusy = true;
            });

            MessagingCenter.Subscribe<GenericMessage>(this, "HideIsBusy", (obj) =>
            {
                _viewModel.IsBusy = false;
            });

            _viewModel.OnAppearing();
            CheckTouchIdEnabled();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<GenericMessage>(this, "HideIsBusy");
            MessagingCenter.Unsubscribe<GenericMessage>(this, "ShowIsBusy");
            // Cancelling the view model's token source tells any work still using that token to
            // stop once the page is left.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // The confirm dialog runs later on the main thread. The value returned below answers
            // the back press right away.
            Device.BeginInvokeOnMainThread(async () =>
            {
                ConfirmConfig c = new ConfirmConfig()
                {
                    Title = $"Atención ",
                    Message = $"¿Está seguro que desea salir?",
                    OkText = "Si",
                    CancelText = "No",
                    AndroidStyleId = (int)Preferences.Get("alertDialogCustom", 0),
                };
                if (await UserDialogs.Instance.ConfirmAsync(c))
                {
                    MessagingCenter.Send<GenericMessage>(new GenericMessage(), "Shutdown");
                }

            });
            // Returning true consumes the back press, so the page is not popped. The app exits
            // only through the "Shutdown" message sent after the user confirms.
            return true;
        }

        private void Login_switch_touchid_Toggled(object sender, ToggledEventArgs e)
        {
            // A new config holding only the switch value replaces the previous one, so no other
            // field of the old config is kept.
            _viewModel.UserConfig = new UserConfig()
            {
                IsTouchIdEnabled = e.Value
            };

            _updateUserConfig.Invoke(_viewModel.UserConfig);

        }

        private void CheckTouchIdEnabled()

        {
            _viewModel.UserConfig = _getUserConfig.Invoke();
            var IsEnabled = RennoVik.App.Framework.Behavior.FingerprintAuthentication.HaveFingerprintAsync().Result;
            if (IsEnabled)
            {
                login_touchid.IsVisible = true;

                // If no config is stored yet, a default with touch-ID off is saved, and the switch
                // stays off.
                if (_viewModel.UserConfig == null)
                {
                    _viewModel.UserConfig = new UserConfig()
                    {
                        IsTouchIdEnabled = false
                    };
                    _updateUserConfig.Invoke(_viewModel.UserConfig);

                }
                else
                {
                    if (_viewModel.UserConfig.IsTouchIdEnabled)
                    {
                        // Setting IsToggled raises the switch's Toggled event, which runs the
                        // handler above and saves the config again.
                        login_switch_touchid.IsToggled = true;
                    }
                }
            }
        }
    }
}
