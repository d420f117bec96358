/*
 * View model for deleting the signed-in user's account. It loads the client record on appearing,
 * and ConfirmCommand opens a ConfirmPopup asking for confirmation. Confirming calls
 * PostDeleteClient. On success it logs off, clears App.ActualUser and replaces the whole MainPage
 * with a login page inside a new NavigationPage. The popup's close event navigates back with "..".
 */
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Account.ViewModels
{
    public class UnsubscribeViewModel : BaseViewModel
    {
        private PostDeleteClient _deleteClient;
        private LogOff _logoff;
        private GetClientByUserId _getClientByUserId;
        private PostUpdateClient _postUpdateClient;

        private IRoutingService _routingService;

        private ClientModel _clientModel;

        private bool _isValidForm;

        public Command ConfirmCommand { get; }

        public UnsubscribeViewModel(GetClientByUserId getClientByUserId,
            PostDeleteClient deleteClient,
            PostUpdateClient postUpdateClient,
            IRoutingService routingService,
            LogOff logoff)
        {
            ClientModel = new ClientModel();
            _deleteClient = deleteClient;
            _getClientByUserId = getClientByUserId;
            _routingService = routingService;
            _postUpdateClient = postUpdateClient;
            _logoff = logoff;

            ShowPhone = true;
            ConfirmCommand = new Command(OnCofirmClicked);
            ViewNameTelemetryInternal = "EDITAR_PERFIL";
            _logoff = logoff;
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

        /// <summary>
        /// A null, failed or empty response leaves the empty ClientModel from the constructor in
        /// place.
        /// </summary>
        private async Task GetAccountFromService()
        {
            if (App.ActualUser != null)
            {
                var resultService = await _getClientByUserId.Invoke(CancellationTokenSource.Token, App.ActualUser.UserId);
                if (resultService != null && resultService.IsSuccess && resultService.Data != null)
                    ClientModel = new ClientModel(resultService.Data);
            }
        }

        public async void OnCofirmClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_BAJA_ELIMINAR", "");

            // Passes Pr_OnConfirmEvent as the confirm handler and no close handler. IsBusy is
            // cleared once the push returns, so the guard in Pr_OnConfirmEvent is free when the
            // user confirms.
            await OpenConfirmPopup(null, Pr_OnConfirmEvent, null);

            IsBusy = false;
        }

        private async Task OpenConfirmPopup(string errorMessage = null, EventHandler<object> ConfirmEvent = null, EventHandler<object> CloseEvent = null)
        {
            ConfirmPopup resultPopup = new ConfirmPopup(
                !string.IsNullOrEmpty(errorMessage) ? errorMessage : "¿Está seguro de eliminar su cuenta?",
                ConfirmEvent,
                CloseEvent, true);
            ScaleAnimation scaleAnimation = new ScaleAnimation();
            scaleAnimation.PositionIn = MoveAnimationOptions.Right;
            scaleAnimation.PositionOut = MoveAnimationOptions.Left;

            resultPopup.Animation = scaleAnimation;
            resultPopup.CloseWhenBackgroundIsClicked = false;

            // With no message passed, the popup's close event also navigates back one level.
            if (string.IsNullOrEmpty(errorMessage))
                resultPopup.OnCloseEvent += async (sender, e) => await _routingService.NavigateTo("..");

            await PopupNavigation.Instance.PushAsync(resultPopup);
        }


        /// <summary>
        /// Runs when the user confirms in the popup. Its own IsBusy guard stops a second delete
        /// while one is in flight. A null or failed delete result keeps the user signed in and
        /// shows nothing.
        /// </summary>
        private async void Pr_OnConfirmEvent(object sender, object e)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            var result = await _deleteClient.Invoke(CancellationTokenSource.Token);
           
            if (result != null && result.IsSuccess)
            {
                // The logoff uses a fresh token source, separate from the page's
                // CancellationTokenSource.
                var logOffTokenSource = new System.Threading.CancellationTokenSource();
                await _logoff.Invoke(logOffTokenSource.Token);

                // The user is cleared after logoff, so code that checks App.ActualUser, such as
                // NotificationJob, treats the session as ended.
                App.ActualUser = null;
                // Assigning MainPage replaces the whole page hierarchy, so the back stack cannot
                // return to the account screens.
                Application.Current.MainPage = new NavigationPage(new LoginPage());
            }
            IsBusy = false;

        }

        public void OnAppearing()
        {
            // Creates the cancellation source used by both the load and the delete call, then
            // starts the load without awaiting it.
            CancellationTokenSource = new System.Threading.CancellationTokenSource();

            GetClientByUserId().ConfigureAwait(false);
        }
    }
}
