/*
 * View model for the password recovery screen. The user enters an email, ConfirmCommand posts it
 * through PostResetPassword, and a ResultPopup shows either the confirmation text or the server's
 * first error. Navigation uses the MainPage navigation stack directly instead of IRoutingService,
 * both for the back button and after the success popup closes.
 */
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.UsefulData.Views;
using RennoVik.App.UseCases.Account;
using BRILATIA.Framework.Libreria.Comun;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Account.ViewModels
{
    public class ResetPasswordViewModel : BaseViewModel
    {
        private PostResetPassword _postResetPassword;

        private IRoutingService _routingService;

        private string _userEmail;

        public Command ConfirmCommand { get; }
        public Command GoBackCommand { get; }

        public ResetPasswordViewModel(IRoutingService routingService, PostResetPassword postResetPassword)
        {
            _routingService = routingService;
            _postResetPassword = postResetPassword;

            ShowPhone = true;
            ConfirmCommand = new Command(OnConfirmClicked);
            GoBackCommand = new Command(OnGoBackClicked);
            ViewNameTelemetryInternal = "RECUPERAR_CONTRASENA";
        }

        public string UserEmail
        {
            get => _userEmail;
            set => SetProperty(ref _userEmail, value);
        }

        private async void OnGoBackClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_RECUPERAR_CONTRASENA_CANCELAR", "");

            // Pops the current page off the navigation stack of Application.Current.MainPage.
            await Application.Current.MainPage.Navigation.PopAsync();

            IsBusy = false;
        }

        public async void OnConfirmClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_RECUPERAR_CONTRASENA_CONFIRMAR", "");

            // UserEmail is sent as entered; this class does not check its format.
            var result = await _postResetPassword.Invoke(CancellationTokenSource.Token, UserEmail);
            if (result != null)
            {
                // Success needs both the outer result and the returned data to report IsSuccess.
                // If the data flag is false, the code falls through to the error branch with
                // whatever Errors or Messages the outer result holds.
                if (result.IsSuccess && result.Data != null && result.Data.IsSuccess)
                {
                    await OpenResultPopup();
                }
                else
                {
                    string messageError = string.Empty;

                    if (result.Errors != null && result.Errors.Any())
                        messageError = result.Errors.First().Message;
                    else if (result.Messages != null && result.Messages.Any())
                        messageError = result.Messages.First();

                    await OpenResultPopup(messageError);
                }
            }

            IsBusy = false;
        }

        private async Task OpenResultPopup(string errorMessage = null)
        {
            ResultPopup resultPopup = new ResultPopup(!string.IsNullOrEmpty(errorMessage) ? errorMessage : "Se envió un correo electrónico para validarlo y poder recuperar tu contraseña. Mirá tu bandeja de entrada o el correo no deseado (spam)", false);
            ScaleAnimation scaleAnimation = new ScaleAnimation();
            scaleAnimation.PositionIn = MoveAnimationOptions.Right;
            scaleAnimation.PositionOut = MoveAnimationOptions.Left;

            resultPopup.Animation = scaleAnimation;
            resultPopup.CloseWhenBackgroundIsClicked = false;

            // Only a success popup pops the page when closed, so after an error the user stays on
            // the form.
            if (string.IsNullOrEmpty(errorMessage))
                resultPopup.OnCloseEvent += async (sender, e) => await Application.Current.MainPage.Navigation.PopAsync();

            await PopupNavigation.Instance.PushAsync(resultPopup);
        }

        public void OnAppearing()
        {
            // Must run before ConfirmCommand, which reads CancellationTokenSource.Token.
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
        }
    }
}
