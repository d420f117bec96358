/*
 * View model for changing the signed-in user's password. OnAppearing creates the cancellation
 * source, and CheckValidForm recomputes IsValidForm from the model. SaveCommand posts the model
 * through PostChangeNewPassword and shows a ResultPopup with either a success text or the server's
 * first error. It goes back to the previous page only after a success popup is closed.
 */
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.UsefulData.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.Core.Entities.Usuario;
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
	public class ChangePasswordViewModel : BaseViewModel
    {
        private PostChangeNewPassword _postChangeNewPassword;

        private IRoutingService _routingService;

        private ChangePasswordModel _changePasswordModel;
        private bool _isValidForm;

        public Command SaveCommand { get; }

        public ChangePasswordViewModel(IRoutingService routingService, PostChangeNewPassword postChangeNewPassword)
        {
            _routingService = routingService;
            _postChangeNewPassword = postChangeNewPassword;

            ShowPhone = true;
            SaveCommand = new Command(OnSavePasswordClicked);
            ChangePasswordModel = new ChangePasswordModel();

            ViewNameTelemetryInternal = "CAMBIAR_CONTRASENA";
        }

        public ChangePasswordModel ChangePasswordModel
        {
            get => _changePasswordModel;
            set => SetProperty(ref _changePasswordModel, value);
        }

        public bool IsValidForm
        {
            get => _isValidForm;
            set => SetProperty(ref _isValidForm, value);
        }

        /// <summary>
        /// IsBusy is a re-entry guard, so repeated taps while the request runs are ignored. A null
        /// result shows no popup and only clears the flag.
        /// </summary>
        public async void OnSavePasswordClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_PERFIL_CAMBIAR_CONTRASENA_GUARDAR", "");

            // Reads the source created in OnAppearing, so OnAppearing must have run before this
            // command fires.
            var result = await _postChangeNewPassword.Invoke(CancellationTokenSource.Token, ChangePasswordModel);
            if (result != null)
            {
                if (result.IsSuccess && result.Data != null)
                {
                    await OpenResultPopup();
                }
                else
                {
                    string messageError = string.Empty;

                    // The first structured error's Message takes precedence over the first plain
                    // message.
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
            ResultPopup resultPopup = new ResultPopup(!string.IsNullOrEmpty(errorMessage) ? errorMessage : "Su contraseña ha sido actualizada correctamente.", false);
            ScaleAnimation scaleAnimation = new ScaleAnimation();
            scaleAnimation.PositionIn = MoveAnimationOptions.Right;
            scaleAnimation.PositionOut = MoveAnimationOptions.Left;

            resultPopup.Animation = scaleAnimation;
            resultPopup.CloseWhenBackgroundIsClicked = false;

            // Only a success popup navigates back with ".." when closed, so after an error the
            // user stays on the form and can retry.
            if(string.IsNullOrEmpty(errorMessage))
                resultPopup.OnCloseEvent += async (sender, e) => await _routingService.NavigateTo("..");

            await PopupNavigation.Instance.PushAsync(resultPopup);
        }

        public void CheckValidForm()
        {
            // The new password must be 8 to 15 characters and equal the repeat field. For example,
            // a 16-character password fails, and so does "abcdefgh" repeated as "abcdefgi".
            IsValidForm = ChangePasswordModel != null &&
                            !string.IsNullOrEmpty(ChangePasswordModel.Password) &&
                            !string.IsNullOrEmpty(ChangePasswordModel.NewPassword) &&
                            !string.IsNullOrEmpty(ChangePasswordModel.RepeatNewPassword) &&
                            ChangePasswordModel.NewPassword.Length >= 8 &&
                            ChangePasswordModel.NewPassword.Length <= 15 &&
                            ChangePasswordModel.NewPassword == ChangePasswordModel.RepeatNewPassword;
        }

        public void OnAppearing()
        {
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
        }
    }
}
