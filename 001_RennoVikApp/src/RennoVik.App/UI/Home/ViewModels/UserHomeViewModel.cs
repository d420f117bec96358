/*
 * Drives the home screen for the current user. Four commands each navigate to one fixed route
 * under "///main", and an IsBusy guard drops taps made while a navigation is running. On
 * appearing, it reloads the user into App.ActualUser. Only when a user is found, it publishes the
 * user's menu name, sets the Firebase user id and, on Android 13 or later, asks for notification
 * permission. It then registers the device for push notifications, either at once or when a
 * "RegisterDeviceForNotifications" message arrives, and finally broadcasts "UpdateSelectedUnit".
 */
namespace RennoVik.App.UI.Home.ViewModels
{
    #region Usings

    using RennoVik.App.Framework.Behavior;
    using RennoVik.App.Services;
    using RennoVik.App.Services.Interfaces;
    using RennoVik.App.UseCases.Account;
    using Microsoft.AppCenter.Crashes;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using RennoVik.App.Domain.Common;
    using RennoVik.App.Framework.Abstractions;
    using RennoVik.App.Services.Notifications;
    using Xamarin.Essentials;
    #endregion

    public class UserHomeViewModel : HomeViewModel
    {
        #region Fields
        private IRoutingService _routingService;
        private GetActualUser _getActualUser;
        private double _cardWidth;
        private double _shadowCardWidth;
        private UseCases.Notification.GetNotifications _getNotifications;
        private UseCases.Notification.SearchNotifications _searchNotifications;

        #endregion

        public Command MyUnitsCommand { get; }
        public Command MyFormalitiesCommand { get; }
        public Command UsefulDataCommand { get; }
        public Command GeneralClaimsCommand { get; }

        /// <summary>
        /// Holds the process-wide singleton through which session state reaches other views such as
        /// FlyoutHeaderCustom.
        /// </summary>
        public StaticProperiesHelper StaticProperiesHelperInstance = StaticProperiesHelper.Instance;

        #region Constructors

        public UserHomeViewModel(
           IRoutingService routingService, GetActualUser getActualUser, UseCases.Notification.GetNotifications getNotifications,
             UseCases.Notification.SearchNotifications searchNotifications)
            : base(routingService)
        {
            _routingService = routingService;
            _getActualUser = getActualUser;
            _getNotifications = getNotifications;
            _searchNotifications = searchNotifications;

            MyUnitsCommand = new Command(OnMyUnitsCommandClicked);
            MyFormalitiesCommand = new Command(OnMyFormalitiesCommandClicked);
            UsefulDataCommand = new Command(OnUsefulDataCommandClicked);
            GeneralClaimsCommand = new Command(OnGeneralClaimsClicked);

            // The shadow card is 16% wider than the card; for example, a HeaderImageWidthByDevice
            // of 300 gives a ShadowCardWidth of 348.
            CardWidth = HeaderImageWidthByDevice;
            ShadowCardWidth = CardWidth * 1.16;
        }

        #endregion

        #region Propierties
        public double CardWidth
        {
            get => _cardWidth;
            set => SetProperty(ref _cardWidth, value);
        }

        public double ShadowCardWidth
        {
            get => _shadowCardWidth;
            set => SetProperty(ref _shadowCardWidth, value);
        }
        #endregion

        #region Methods

        /// <summary>
        /// ClickCommand de reclamos.
        /// </summary>
        /// <param name="obj"></param>
        private async void OnGeneralClaimsClicked(object obj)
        {
            // IsBusy is one guard shared by all four commands, so while any navigation is awaited,
            // taps on every command return at once.
            if (IsBusy)
                return;

            IsBusy = true;
            await _routingService.NavigateTo("///main/claims");
            IsBusy = false;
        }

        /// <summary>
        /// ClickCommand de Mis Unidades.
        /// </summary>
        /// <param name="obj"></param>
        private async void OnMyUnitsCommandClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            await _routingService.NavigateTo("///main/myunits");
            IsBusy = false;
        }

        /// <summary>
        /// ClickCommand de Datos útiles.
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUsefulDataCommandClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            await _routingService.NavigateTo("///main/usefuldata");
            IsBusy = false;
        }

        /// <summary>
        /// ClickCommand de Mis trámites.
        /// </summary>
        /// <param name="obj"></param>
        private async void OnMyFormalitiesCommandClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            await _routingService.NavigateTo("///main/myformalities");
            IsBusy = false;
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Evento de aparición de la página.
        /// </summary>
        public async void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();

            // The user is read again on every appearance; a null result skips every step below,
            // including the UpdateSelectedUnit broadcast.
            App.ActualUser = _getActualUser.Invoke();

            if (App.ActualUser != null)
            {
                // FlyoutHeaderCustom listens for this SessionUser change and copies it into its
                // header text.
                StaticProperiesHelperInstance.SessionUser = App.ActualUser.MenuName;
                // The null-conditional call skips setting the user id when the inherited
                // _firebaseService is null.
                _firebaseService?.SetUserId(App.ActualUser.UserId.ToString());
                
                // Lower Android versions and other platforms skip the permission check entirely.
                if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major >= 13)
                {
                    var permissionRequester = DependencyService.Get<IPermissionRequesterService>();
                    if (!permissionRequester.CheckPostNotifications())
                    {
                        permissionRequester.RequestPostNotifications();
                    }
                }

                // IsTokenSetted decides the timing: with no token yet, registration waits for a
                // "RegisterDeviceForNotifications" message, and otherwise it is awaited here.
                var registrationService = new NotificationRegistrationService(_currentConfiguration.ApiUrl);
                if (!registrationService.IsTokenSetted())
                {
                    MessagingCenter.Subscribe<GenericMessage>(this, "RegisterDeviceForNotifications", async (obj) =>
                    {
                        await RegisterDeviceAsync();
                    });
                }
                else
                {
                    await RegisterDeviceAsync();
                }

                MessagingCenter.Send(new GenericMessage(), "UpdateSelectedUnit");
            }

        }
        /// <summary>
        /// Registers the device with two tags, the user id and the email, using "" when the email
        /// is null; user id 42 with no email gives the tags "42" and "". Any exception is sent to
        /// App Center Crashes and swallowed, so neither OnAppearing nor the message handler sees a
        /// failure.
        /// </summary>
        async Task RegisterDeviceAsync()
        {
            try
            {
                var registrationService = new NotificationRegistrationService(_currentConfiguration.ApiUrl);
                string[] tags =
               {
                     $"{App.ActualUser.UserId}",
                                App.ActualUser.Email ?? ""
             };
                await registrationService.RegisterDeviceAsync(tags);
                  }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        #endregion
    }
}
