/*
 * View model for the read-only profile screen. OnAppearing creates a cancellation source and
 * starts loading the signed-in user's client record into Client, which also decides whether the
 * phone row is shown. The edit, change-password and unsubscribe commands each send a telemetry
 * beat and navigate to their relative route. They share the IsBusy guard, so only one action runs
 * at a time, and none runs during the load.
 */
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Account.Views;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.UsefulData.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.Core.Entities.Usuario;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Account.ViewModels
{
    public class ProfileViewModel : BaseViewModel
    {
        private GetClientByUserId _getClientByUserId;

        private IRoutingService _routingService;
        private IUserDialogs _userDialogs;

        private Client _client;
        private bool _showProfilePhone;

        public Command EditCommand { get; }
        public Command ChangePassCommand { get; }
        public Command UnsubscribePageCommand { get; }

        public ProfileViewModel(GetClientByUserId getClientByUserId,
            IRoutingService routingService,
            IUserDialogs userDialogs)
        {
            // Starts with an empty Client so the bindings have an object before the load
            // completes.
            Client = new Client();
            _getClientByUserId = getClientByUserId;
            _routingService = routingService;
            _userDialogs = userDialogs;

            ShowPhone = true;
            EditCommand = new Command(OnEditClicked);
            ChangePassCommand = new Command(ChangePassClicked);
            UnsubscribePageCommand = new Command(UnsubscribeClicked);
            ViewNameTelemetryInternal = "PERFIL";
        }

        /// <summary>
        /// Opens the "unsubscribe" route. IsBusy is cleared only after NavigateTo completes, so
        /// taps during navigation are dropped.
        /// </summary>
        private async void UnsubscribeClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_PERFIL_BAJA", "");

            await _routingService.NavigateTo("unsubscribe");

            IsBusy = false;
        }

        public Client Client
        {
            get => _client;
            set => SetProperty(ref _client, value);
        }

        public bool ShowProfilePhone
        {
            get => _showProfilePhone;
            set => SetProperty(ref _showProfilePhone, value);
        }

        /// <summary>
        /// The busy flag and exception tracking surround the load. Exceptions are recorded with
        /// Crashes and are not rethrown to the unawaited caller in OnAppearing.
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
            if (App.ActualUser != null)
            {
                var resultService = await _getClientByUserId.Invoke(CancellationTokenSource.Token, App.ActualUser.UserId);
                if (resultService != null && resultService.IsSuccess && resultService.Data != null)
                {
                    Client = resultService.Data;
                    // The phone row shows only when TelefonoCompleto has more than one character,
                    // so an empty or one-character value hides it. A null value throws into the
                    // catch in GetClientByUserId after Client has already been replaced.
                    ShowProfilePhone = resultService.Data.TelefonoCompleto.Length > 1;
                }
            }
        }

        private async void OnEditClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_PERFIL_EDITAR", "");

            await _routingService.NavigateTo("profileedit");

            IsBusy = false;
        }

        private async void ChangePassClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_PERFIL_CAMBIAR_CONTRASENA", "");

            await _routingService.NavigateTo("profilechangepass");

            IsBusy = false;
        }

        public void OnAppearing()
        {
            CancellationTokenSource = new System.Threading.CancellationTokenSource();

            GetClientByUserId().ConfigureAwait(false);
        }
    }
}
