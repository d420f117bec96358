/*
 * View model for editing the signed-in user's profile. OnAppearing creates a fresh cancellation
 * source and starts loading the client record in the background. The load replaces the empty
 * ClientModel built in the constructor when the service returns data. SaveCommand sends the edited
 * model through PostUpdateClient and reports the outcome in a ResultPopup, going back once a
 * success popup is closed, while CancelCommand navigates back directly. All three paths share
 * IsBusy, so Save and Cancel taps are ignored while the initial load runs.
 */
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.Core.Entities.Usuario;
using Microsoft.AppCenter.Crashes;
using BRILATIA.Framework.Libreria.Comun;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System;
using RennoVik.App.UI.Account.Views;

namespace RennoVik.App.UI.Account.ViewModels
{
    public class ProfileEditViewModel : BaseViewModel
    {
        private GetClientByUserId _getClientByUserId;
        private PostUpdateClient _postUpdateClient;

        private IRoutingService _routingService;

        private ClientModel _clientModel;

        private bool _isValidForm;

        public Command CancelCommand { get; }
        public Command SaveCommand { get; }

        public ProfileEditViewModel(GetClientByUserId getClientByUserId,
            PostUpdateClient postUpdateClient,
            IRoutingService routingService)
        {
            ClientModel = new ClientModel();
            _getClientByUserId = getClientByUserId;
            _routingService = routingService;
            _postUpdateClient = postUpdateClient;

            ShowPhone = true;
            SaveCommand = new Command(OnSaveClicked);
            CancelCommand = new Command(OnCancelClicked);
            ViewNameTelemetryInternal = "EDITAR_PERFIL";
        }

        public ClientModel ClientModel
        {
            get => _clientModel;
            set => SetProperty(ref _clientModel, value);
        }

        public bool IsValidForm
        {
            get => _isValidForm;
            set => SetProperty(ref _isValidForm, value);
        }

        /// <summary>
        /// Wraps the load in the busy flag and reports any exception to App Center instead of
        /// letting it escape the unawaited call in OnAppearing. The finally block clears IsBusy
        /// even when the load fails.
        /// </summary>
        private async Task GetClientByUserId()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                await GetAccountFromService();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetAccountFromService()
        {
            // With no signed-in user, or a null, unsuccessful or empty response, ClientModel stays
            // as it was.
            if (App.ActualUser != null)
            {
                var resultService = await _getClientByUserId.Invoke(CancellationTokenSource.Token, App.ActualUser.UserId);
                // A new ClientModel is built from the returned data instead of changing the
                // existing one, so SetProperty raises a change notification and the bindings
                // refresh.
                if (resultService != null && resultService.IsSuccess && resultService.Data != null)
                    ClientModel = new ClientModel(resultService.Data);
            }
        }

        /// <summary>
        /// Navigates back one level; taps during navigation are dropped because IsBusy is cleared
        /// only after NavigateTo completes.
        /// </summary>
        public async void OnCancelClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_EDITAR_PERFIL_CANCELAR", "");

            await _routingService.NavigateTo("..");

            IsBusy = false;
        }

        /// <summary>
        /// Errors appear in the popup and the page stays open. A null result clears IsBusy without
        /// any feedback. The first structured error's Message is preferred over the first plain
        /// message.
        /// </summary>
        public async void OnSaveClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_EDITAR_PERFIL_GUARDAR", "");

            var result = await _postUpdateClient.Invoke(CancellationTokenSource.Token, ClientModel);
            if (result != null)
            {
                if (result.IsSuccess && result.Data != null)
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
            ResultPopup resultPopup = new ResultPopup(!string.IsNullOrEmpty(errorMessage) ? errorMessage : "Sus datos han sido actualizados correctamente.", false);
            ScaleAnimation scaleAnimation = new ScaleAnimation();
            scaleAnimation.PositionIn = MoveAnimationOptions.Right;
            scaleAnimation.PositionOut = MoveAnimationOptions.Left;

            resultPopup.Animation = scaleAnimation;
            resultPopup.CloseWhenBackgroundIsClicked = false;

            if (string.IsNullOrEmpty(errorMessage))
                resultPopup.OnCloseEvent += async (sender, e) => await _routingService.NavigateTo("..");

            await PopupNavigation.Instance.PushAsync(resultPopup);
        }

        public void CheckValidForm()
        {
            // Requires a non-empty surname, name and email, an area code of at least 2 characters
            // and a cellphone of at least 5. For example, area code "1" or cellphone "1234" makes
            // the form invalid. The email is checked only for being non-empty.
            IsValidForm = ClientModel != null &&
                            !string.IsNullOrEmpty(ClientModel.SurName) &&
                            !string.IsNullOrEmpty(ClientModel.Name) &&
                            !string.IsNullOrEmpty(ClientModel.Email) &&
                            !string.IsNullOrEmpty(ClientModel.AreaCode) &&
                            ClientModel.AreaCode.Length >= 2 &&
                            !string.IsNullOrEmpty(ClientModel.Cellphone) &&
                            ClientModel.Cellphone.Length >= 5;
        }

        public void OnAppearing()
        {
            CancellationTokenSource = new System.Threading.CancellationTokenSource();

            // The task is not awaited, so OnAppearing returns at once and the load finishes later
            // on its own.
            GetClientByUserId().ConfigureAwait(false);
        }
    }
}
