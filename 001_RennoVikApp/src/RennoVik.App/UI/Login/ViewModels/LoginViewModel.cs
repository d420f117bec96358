/*
 * Runs the login screen: email and password login, Google and Facebook through a modal provider
 * page, Apple sign-in on iOS, guest access, registration and password reset. Every command handler
 * first checks IsBusy and returns if it is set, then sets it before doing its work. A successful
 * login loads the shopping cart, refreshes notifications and the current user, and shows the user
 * menu through MessagingCenter. It then swaps MainPage for a new AppShell and routes to the user
 * home. OnAppearing installs the CancellationTokenSource whose token the handlers pass to the use
 * cases.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Account.Enums;
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Behavior;
using RennoVik.App.Framework.Config;
using BRILATIA.Framework.Social.Enums;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Framework.Services;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.Registration.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.App.UseCases.Notification;
using RennoVik.App.UseCases.ShoppingCart;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RennoVik.App.UI.Login.ViewModels
{
    /// <summary>
    /// Shell navigation copies the "notauthenticated" query value into NotAuthenticated, and that
    /// setter derives IsNotAuthenticated from it.
    /// </summary>
    [QueryProperty(nameof(NotAuthenticated), "notauthenticated")]
    public class LoginViewModel : BaseViewModel
    {
        #region Services
        private IUserDialogs _userDialogs;
        private LoginUser _loginUser;
        private LoginSocialUser _loginSocialUser;
        private IRoutingService _routingService;
        private GetLoginState _getLoginState;
        private GetNotifications _getNotifications;
        private UpdateActualUser _updateActualUser;
        private GetShoppingCart _getShoppingCart;
        private GetActualUser _getActualUser;
        private IAppleSignInService _appleSignInService;
        private GetClientByUserName _getClientByUserName;
        #endregion

        /// <summary>
        /// CheckTouchLogin reads its IsTouchIdEnabled flag, but only after the device reports
        /// fingerprint support.
        /// </summary>
        public UserConfig UserConfig { get; set; }

        public Command ReloadAuthenticationCommand { get; }
        public Command Login { get; }
        public Command GoogleLoginCommand { get; }
        public Command FacebookLoginCommand { get; }
        public Command AppleLoginCommand { get; set; }
        public Command AccessToRegistration { get; }
        public Command AccessToGuestUser { get; }
        public Command ResetPasswordCommand { get; }
        /// <summary>
        /// The Apple sign-in service is resolved through DependencyService rather than injected, so
        /// it is null when no platform implementation is registered; IsAppleSignInAvailable checks
        /// for that.
        /// </summary>
        public LoginViewModel(IRoutingService routingService,
            GetLoginState getLoginState,
            GetNotifications getNotifications,
            UpdateActualUser updateActualUser,
            LoginUser loginUser,
            LoginSocialUser loginSocialUser,
            IUserDialogs userDialogs,
            GetShoppingCart getShoppingCart,
            GetActualUser getActualUser,
            GetClientByUserName getClientByUserName)
        {
            ReloadAuthenticationCommand = new Command(OnReloadAuthenticationClicked);
            Login = new Command(OnLoginClicked);
            GoogleLoginCommand = new Command(OnGoogleLoginClicked);
            FacebookLoginCommand = new Command(OnFacebookLoginClicked);
            AppleLoginCommand = new Command(OnAppleLoginClicked);
            AccessToRegistration = new Command(OnAccessToRegistrationClicked);
            AccessToGuestUser = new Command(OnAccessToGuestUserClicked);
            ResetPasswordCommand = new Command(OnResetPasswordClicked);

            _loginUser = loginUser;
            _loginSocialUser = loginSocialUser;
            _userDialogs = userDialogs;
            _routingService = routingService;
            _getLoginState = getLoginState;
            _getNotifications = getNotifications;
            _updateActualUser = updateActualUser;
            _getShoppingCart = getShoppingCart;
            _getActualUser = getActualUser;
            _getClientByUserName = getClientByUserName;
            ViewNameTelemetryInternal = "LOGIN";

            _appleSignInService = DependencyService.Get<IAppleSignInService>();
        }
        #region Properties
        string _notAuthenticated;
        public string NotAuthenticated
        {
            get => _notAuthenticated;
            set
            {
                // Only text that bool.TryParse accepts changes the flag, for example "True" gives
                // IsNotAuthenticated = true. Any other value, including null, is still stored as
                // the raw string but leaves IsNotAuthenticated unchanged.
                if (bool.TryParse(value, out bool res))
                {
                    IsNotAuthenticated = res;
                }

                SetProperty(ref _notAuthenticated, value);
            }
        }

        /// <summary>
        /// This is true only on iOS, when a service was registered and it reports itself available.
        /// </summary>
        public bool IsAppleSignInAvailable => DeviceInfo.Platform == DevicePlatform.iOS &&
                _appleSignInService != null &&
                _appleSignInService.IsAvailable;

        string _userName;
        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        string _password;
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        bool _isNotAuthenticated;
        public bool IsNotAuthenticated
        {
            get => _isNotAuthenticated;
            set => SetProperty(ref _isNotAuthenticated, value);
        }
        #endregion

        private async void OnGoogleLoginClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // The telemetry beat runs only after the modal push completes.
            await Application.Current.MainPage.Navigation.PushModalAsync(new ProviderLoginPage(OauthIdentityProviderEnum.GOOGLE, fromLogin: true));
            TelemetryHelper.Beat(this, "BTN_GOOGLE", "GoogleLogin");
        }

        private async void OnFacebookLoginClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await Application.Current.MainPage.Navigation.PushModalAsync(new ProviderLoginPage(OauthIdentityProviderEnum.FACEBOOK, fromLogin: true));
            TelemetryHelper.Beat(this, "BTN_FACEBOOK", "FacebookLogin");
        }

        private async void OnAppleLoginClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_APPLE", "AppleLogin");
            // A null account skips all of the login steps below and goes straight to clearing
            // IsBusy.
            AppleAccount appleAccount = await _appleSignInService.SignInAsync();

            if (appleAccount != null)
            {
                var socialUser = new BRILATIA.Framework.Social.Entities.SocialUser
                {
                    Email = appleAccount.Email,
                    FirstName = appleAccount.Name,
                    LastName = appleAccount.LastName,
                };

                // The Apple token, the provider and platform names, and a SocialUser built from
                // the Apple account go to LoginSocialUser. Only a true result continues.
                if (await _loginSocialUser.Invoke(CancellationTokenSource.Token, appleAccount.Token, OauthIdentityProviderEnum.APPLE.ToString(),
                    DeviceInfo.Platform.ToString(), socialUser))
                {
                    // determino si el cliente esta completo
                    var clientResponse = await _getClientByUserName.Invoke(CancellationTokenSource.Token, socialUser.Email);
                    // A missing, unsuccessful or empty client response ends the flow without any
                    // message.
                    if (clientResponse != null &&
                        clientResponse.IsSuccess &&
                        clientResponse.Data != null)
                    {
                        if (clientResponse.Data.EstaCompleto)
                        {
                            // This is the same post-login sequence as in CheckTouchLogin, except
                            // that the cart is loaded for App.ActualUser rather than for the user
                            // returned by GetActualUser.
                            await _getShoppingCart.Invoke(CancellationTokenSource.Token, App.ActualUser, true, true);
                            await UpdateNotificationsCount();
                            MessagingCenter.Send(new GenericMessage(), "ShowMenuUser");
                            // The new AppShell is installed before NavigateTo, so the absolute
                            // route "///main/userhome" is resolved against the new shell.
                            Application.Current.MainPage = new AppShell();
                            await _routingService.NavigateTo("///main/userhome");
                        }
                        else
                        {
                            // Incomplete clients are pushed onto the registration page in social
                            // mode so they can finish their profile.
                            await Application.Current.MainPage.Navigation.PushAsync(new RegistrationPage(isSocialRegistration: true));
                        }
                    }
                }
            }
            IsBusy = false;
        }

        private async void OnReloadAuthenticationClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            var loginResult = await _getLoginState.Invoke(CancellationTokenSource.Token);
            // Only the NotLogged state sets IsNotAuthenticated. Any other login state clears it.
            IsNotAuthenticated = loginResult == LoginStateEnum.NotLogged;
            IsBusy = false;
        }

        private async void OnLoginClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_INGRESAR", "");

            // A true result hands over to CheckTouchLogin. A false result shows a fixed error
            // alert and stays on this page.
            if (await _loginUser.Invoke(CancellationTokenSource.Token, UserName, Password))
            {
                await CheckTouchLogin();
            }
            else
            {
                // AndroidStyleId comes from the "alertDialogCustom" preference, which falls back
                // to 0 when it is not stored.
                var alertconfig = new AlertConfig()
                {
                    Title = "Ha ocurrido un problema",
                    OkText = "Ok",
                    Message = "Correo o contraseña incorrecta. Vuelve a intentarlo",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };
                await _userDialogs.AlertAsync(alertconfig);

            }
            IsBusy = false;
        }

        /// <summary>
        /// This method finishes a password login. When the device has a fingerprint and touch login
        /// is enabled, it goes to the user home only if fingerprint authentication succeeds; a
        /// failed check leaves the user here without a message. In every other case it goes
        /// straight to the user home. The telemetry beat is recorded whichever path is taken.
        /// </summary>
        private async Task CheckTouchLogin()
        {
            User actualUser = _getActualUser.Invoke();
            TelemetryHelper.Beat(this, "BTN_HUELLA", "HuellaLogin");
            // The && short-circuits, so UserConfig is read only when HaveFingerprintAsync returns
            // true.
            if (await FingerprintAuthentication.HaveFingerprintAsync() && UserConfig.IsTouchIdEnabled)
            {
                if (await FingerprintAuthentication.AuthenticateAsync())
                {
                    await _getShoppingCart.Invoke(CancellationTokenSource.Token, actualUser, true, true);
                    await UpdateNotificationsCount();
                    MessagingCenter.Send(new GenericMessage(), "ShowMenuUser");
                    Application.Current.MainPage = new AppShell();
                    await _routingService.NavigateTo("///main/userhome");
                }
            }
            else
            {
                await _getShoppingCart.Invoke(CancellationTokenSource.Token, actualUser, true, true);
                await UpdateNotificationsCount();
                MessagingCenter.Send(new GenericMessage(), "ShowMenuUser");
                Application.Current.MainPage = new AppShell();
                await _routingService.NavigateTo("///main/userhome");
            }
        }

        /// <summary>
        /// It takes no parameter, so the Command uses its parameterless Action overload.
        /// </summary>
        private async void OnAccessToRegistrationClicked()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await Application.Current.MainPage.Navigation.PushAsync(new RegistrationPage(isSocialRegistration: false));
            TelemetryHelper.Beat(this, "BTN_REGISTRO", "Registrarse");
            IsBusy = false;
        }

        /// <summary>
        /// This method has no await, so it runs synchronously. It hides the user menu, replaces the
        /// whole navigation stack with GuestUserShell and clears the analytics user id when a
        /// Firebase service is present.
        /// </summary>
        private async void OnAccessToGuestUserClicked()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            MessagingCenter.Send(new GenericMessage(), "HideMenuUser");
            Application.Current.MainPage = new GuestUserShell();
            TelemetryHelper.Beat(this, "BTN_INGRESOSINUSUARIO", "GuestLogin");
            _firebaseService?.SetUserId(null);
            IsBusy = false;
        }

        private async void OnResetPasswordClicked()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await Application.Current.MainPage.Navigation.PushAsync(new Account.Views.ResetPasswordPage());
            TelemetryHelper.Beat(this, "BTN_OLVIDECONTRASENA", "OlvideContasena");
            IsBusy = false;
        }

        public void OnAppearing()
        {
            // A fresh source replaces any earlier one, so a token cancelled while the page was
            // away does not stop handlers on the next visit.
            CancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// This method refreshes notifications for the current user, stores that user back through
        /// UpdateActualUser and App.ActualUser, and does nothing when there is no current user. Any
        /// exception is reported to App Center and swallowed, so the post-login navigation that
        /// follows still runs.
        /// </summary>
        private async Task UpdateNotificationsCount()
        {
            try
            {
                var actualUser = _getActualUser.Invoke();

                if (actualUser != null)
                {
                    // GetNotifications is resolved from the service provider here instead of using
                    // the injected field, and it gets its own new token, so cancelling the view
                    // model's source does not stop it.
                    await App.ServiceProvider.GetService<GetNotifications>().Invoke(new CancellationTokenSource().Token, actualUser);

                    _updateActualUser.Invoke(actualUser);
                    App.ActualUser = actualUser;
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
