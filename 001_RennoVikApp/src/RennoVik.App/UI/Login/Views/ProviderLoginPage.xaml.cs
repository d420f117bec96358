/*
 * Runs sign-in through an external Google or Facebook identity provider. The constructor pulls the
 * use cases from the app's service provider and picks the OAuth client id for the provider and
 * device platform. When a social token arrives, SuccessfulLoginAction sends it to the login use
 * case and looks up the client by the social user's email. It then either loads the cart and
 * notifications and swaps in the shell, or opens registration for an incomplete profile. A
 * rejected login or a missing client record goes through NavigateBack, and OnAppearing and
 * OnDisappearing pair a resume subscription with cancelling pending calls.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Framework.Config;
using BRILATIA.Framework.Social.Enums;
using RennoVik.App.UI.Registration.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.App.UseCases.Notification;
using RennoVik.App.UseCases.ShoppingCart;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Social.Entities;
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Login.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty("NotAuthenticated", "notauthenticated")]
    public partial class ProviderLoginPage : ContentPage
    {
        public OauthIdentityProviderEnum Provider { get; set; }
        public string ClientId { get; set; }
        public string PackageName { get; set; }
        public bool FromLogin { get; set; }
        /// <summary>
        /// Filled by Shell navigation from the notauthenticated query parameter, through the
        /// QueryProperty attribute on the class.
        /// </summary>
        public string NotAuthenticated { get; set; }

        private readonly LoginSocialUser _loginSocialUser;
        private readonly GetClientByUserName _getClientByUserName;
        private readonly GetSocialUser _getSocialUser;
        private readonly GetShoppingCart _getShoppingCart;
        private readonly GetActualUser _getActualUser;
        private readonly GetNotifications _getNotifications;
        private readonly UpdateActualUser _updateActualUser;

        /// <summary>
        /// Replaced before each group of backend calls, so OnDisappearing can cancel only the most
        /// recent one.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        public ProviderLoginPage(OauthIdentityProviderEnum provider, bool fromLogin)
        {
            InitializeComponent();

            this.Provider = provider;
            this.FromLogin = fromLogin;
            this.PackageName = AppInfo.PackageName;
            this._loginSocialUser = App.ServiceProvider.GetService<LoginSocialUser>();
            this._getClientByUserName = App.ServiceProvider.GetService<GetClientByUserName>();
            this._getSocialUser = App.ServiceProvider.GetService<GetSocialUser>();
            this._getShoppingCart = App.ServiceProvider.GetService<GetShoppingCart>();
            this._getActualUser = App.ServiceProvider.GetService<GetActualUser>();
            this._getNotifications = App.ServiceProvider.GetService<GetNotifications>();
            this._updateActualUser = App.ServiceProvider.GetService<UpdateActualUser>();

            var localConfig = App.ServiceProvider.GetService<ICurrentConfiguration>();

            // ClientId stays null for Google on platforms other than Android and iOS, and for any
            // provider other than Google or Facebook.
            if (provider == OauthIdentityProviderEnum.GOOGLE)
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    this.ClientId = localConfig.GoogleAndroidClientId;
                }

                else if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    this.ClientId = localConfig.GoogleiOSClientId;
                }
            }

            if (provider == OauthIdentityProviderEnum.FACEBOOK)
            {
                this.ClientId = localConfig.FacebookClientId;
            }
        }

        /// <summary>
        /// Shows the busy indicator first, and hides it either at the end or inside NavigateBack,
        /// so failure paths send HideIsBusy twice.
        /// </summary>
        public async Task SuccessfulLoginAction(string socialToken)
        {
            MessagingCenter.Send(new GenericMessage(), "ShowIsBusy");
            this.cancellationTokenSource = new CancellationTokenSource();

            // The provider and platform go over as their enum names, for example GOOGLE and
            // Android.
            var exito = await _loginSocialUser.Invoke(this.cancellationTokenSource.Token, socialToken, this.Provider.ToString(), DeviceInfo.Platform.ToString(), (SocialUser)null);

            if (exito)
            {
                // Read only after the login reports success, and its Email is the key for the
                // client lookup below.
                var user = this._getSocialUser.Invoke();

                // This new source serves both the client lookup and the cart load, so leaving the
                // page cancels whichever is still running.
                this.cancellationTokenSource = new CancellationTokenSource();
                var localResult = await _getClientByUserName.Invoke(this.cancellationTokenSource.Token, user.Email, true);

                if (localResult != null && localResult.IsSuccess && localResult.Data != null)
                {
                    // A complete client goes to the user home, while an incomplete one is sent to
                    // RegistrationPage with the flag set to true.
                    if (localResult.Data.EstaCompleto)
                    {
                        // The top modal is closed before the main page is replaced, so it does not
                        // stay on screen above the new shell.
                        if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                        {
                            await Application.Current.MainPage.Navigation.PopModalAsync();
                        }

                        var actualUser = _getActualUser.Invoke();
                        await _getShoppingCart.Invoke(this.cancellationTokenSource.Token, actualUser, true,true);
                        await UpdateNotificationsCount();

                        MessagingCenter.Send(new GenericMessage(), "ShowMenuUser");
                        // The shell must be installed before routing, and the absolute route
                        // starting with /// resets its navigation stack to the user home.
                        Application.Current.MainPage = new AppShell();
                        await Xamarin.Forms.Shell.Current.GoToAsync("///main/userhome");
                    }
                    else
                    {
                        //Nuevo Social Usuario
                        if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                        {
                            await Application.Current.MainPage.Navigation.PopModalAsync();
                        }

                        await Application.Current.MainPage.Navigation.PushAsync(new RegistrationPage(true));
                    }
                }
                else
                {
                    await NavigateBack();
                }
            }
            else
            {
                await NavigateBack();
            }

            MessagingCenter.Send(new GenericMessage(), "HideIsBusy");
        }

        /// <summary>
        /// Only closes the top modal page and leaves the main page and the busy indicator as they
        /// are.
        /// </summary>
        public async Task FailedLoginAction(string errorText)
        {
            if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
        }

        protected override void OnAppearing()
        {
            // Cleared each time the page appears, and NavigateBack rebuilds the login stack only
            // while this flag is false.
            App.SuccessExternalLogin = false;

            base.OnAppearing();

            // While the page is shown, an AppOnResume message sends the user back through
            // NavigateBack.
            MessagingCenter.Subscribe<GenericMessage>(
                  this,
                  "AppOnResume",
                  async (sender) =>
                  {
                      await NavigateBack();
                  });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Still null if no login call has started yet.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }

            // Matches the subscription in OnAppearing, so the resume handler cannot fire after the
            // page has gone.
            MessagingCenter.Unsubscribe<GenericMessage>(this, "AppOnResume");
        }

        /// <summary>
        /// Hides the busy indicator and closes the top modal. Unless an external login succeeded,
        /// it roots a new NavigationPage at LoginPage and pushes RegistrationPage on top when the
        /// flow did not start from login.
        /// </summary>
        private async Task NavigateBack()
        {
            MessagingCenter.Send(new GenericMessage(), "HideIsBusy");

            if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }

            if (!App.SuccessExternalLogin)
            {
                Application.Current.MainPage = new NavigationPage(new LoginPage());

                if (!this.FromLogin)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new RegistrationPage());
                }
            }
        }

        /// <summary>
        /// Any exception is reported to App Center Crashes and swallowed, so a notification failure
        /// cannot stop the post-login navigation.
        /// </summary>
        private async Task UpdateNotificationsCount()
        {
            try
            {
                // This source is local and never stored in the field, so OnDisappearing cannot
                // cancel the notification fetch.
                var newCancelationTokenSource = new CancellationTokenSource();
                var actualUser = _getActualUser.Invoke();
                if (actualUser != null)
                {
                    await App.ServiceProvider.GetService<GetNotifications>().Invoke(newCancelationTokenSource.Token, actualUser);
                    // Once notifications are fetched, the same user object is saved back and also
                    // published as App.ActualUser.
                    _updateActualUser.Invoke(actualUser);
                    App.ActualUser = actualUser;
                }
            }
            catch (System.Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }
    }
}
