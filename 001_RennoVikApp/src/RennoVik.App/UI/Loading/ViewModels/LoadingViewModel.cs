/*
 * Runs the startup screen's decisions in a fixed order. Init first compares the installed app
 * version with the latest one the service reports, and on a mismatch shows a required-update
 * popup. Whichever button the user picks there ends with a Shutdown message. Next, if the API
 * version reported by the backend differs from the one stored in settings, it stores the new
 * value, logs off and clears the current user. Finally it reads the login state and either opens
 * the shell's home route, possibly after a fingerprint check, or shows the login page.
 */
using RennoVik.App.Domain.Account.Enums;
using RennoVik.App.Domain.Common;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.App.UseCases.Notification;
using RennoVik.App.UseCases.ServicesStatus;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using RennoVik.App.Framework.Behavior;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BRILATIA.Framework.Libreria.Comun;
using RennoVik.App.UI.Login.ViewModels;
using RennoVik.App.Domain.Configuration;

namespace RennoVik.App.UI.Loading.ViewModels;

public class LoadingViewModel : BaseViewModel
{
    private IRoutingService _routingService;
    private GetLoginState _getLoginState;
    private GetApiVersion _getApiVersion;
    private GetLastAppVersion _getLastAppVersion;
    private LogOff _logOff;
    /// <summary>
    /// Read once when the view model is built. Any string difference counts as out of date, in
    /// either direction: installed "1.2.0" against a reported "1.3.0" shows the popup, and so does
    /// "1.3.0" against "1.2.0".
    /// </summary>
    private string currentVersion = VersionTracking.CurrentVersion;

    public LoadingViewModel(
            IRoutingService routingService,
            GetLoginState getLoginState,
            GetApiVersion getApiVersion,
            LogOff logOff,
            GetLastAppVersion getLastAppVersion
            )
       : base(false)
    {
        this._routingService = routingService;
        this._getLoginState = getLoginState;
        this._getApiVersion = getApiVersion;
        this._logOff = logOff;
        _getLastAppVersion = getLastAppVersion;
    }

    /// <summary>
    /// Settings key under which the last API version seen is kept across launches.
    /// </summary>
    const string ApiVersionKey = "apiversion";

    /// <summary>
    /// Set just before the fingerprint prompt. While it is true, a logged-in run on a device with
    /// fingerprint support leaves the main page unchanged.
    /// </summary>
    bool IsRequestingFingerprint { get; set; } = false;

    public async void Init()
    {
        // Each Init gets a new token source, and every call in this run uses its token.
        CancellationTokenSource = new CancellationTokenSource();

        // Only the pushing of the popup is awaited, not the user's answer, so Init goes on while
        // the popup is shown. The answer arrives later through the handlers.
        await CompareLocalMobileVersion(CancellationTokenSource.Token);

        OperationResult<string> hm = await _getApiVersion.Invoke(CancellationTokenSource.Token);

        // A null or empty API version skips the check, so the current session is kept.
        if (!string.IsNullOrEmpty(hm.Data))
        {
            string oldVersion = CrossSettings.Current.GetValueOrDefault(ApiVersionKey, null);

            // A first launch with nothing stored also counts as a change. For example, stored "3"
            // with the API returning "4" saves "4" and logs off.
            if (string.IsNullOrEmpty(oldVersion) || oldVersion != hm.Data)
            {
                CrossSettings.Current.AddOrUpdateValue(ApiVersionKey, hm.Data);
                await this._logOff.Invoke(CancellationTokenSource.Token);
                App.ActualUser = null;
            }
        }

        // The login state is read after the possible log-off, so a changed API version leads to
        // the login page.
        LoginStateEnum loginState = await this._getLoginState.Invoke(CancellationTokenSource.Token);

        switch (loginState)
        {
            case LoginStateEnum.Logged:
                // Devices without fingerprint support go straight home without refreshing the
                // notification count.
                if (!await FingerprintAuthentication.HaveFingerprintAsync())
                {
                    Application.Current.MainPage = new AppShell();
                    await _routingService.NavigateTo("///main/userhome");
                }
                else if (!IsRequestingFingerprint)
                {
                    // The fingerprint prompt is shown only when the user's config exists and has
                    // touch ID enabled. Otherwise the user goes home without a prompt.
                    UserConfig config = App.ServiceProvider.GetService<GetUserConfig>().Invoke();
                    if (config != null && config.IsTouchIdEnabled)
                    {
                        IsRequestingFingerprint = true;

                        // The prompt runs on the main thread. A failed or cancelled check sends
                        // the user to the login page instead.
                        if (await Device.InvokeOnMainThreadAsync(async () => await FingerprintAuthentication.AuthenticateAsync()))
                        {
                            await UpdateNotificationsCount();
                            Application.Current.MainPage = new AppShell();
                            await _routingService.NavigateTo("///main/userhome");
                        }
                        else
                        {
                            Application.Current.MainPage = new NavigationPage(new LoginPage());
                        }
                    }
                    else
                    {
                        await UpdateNotificationsCount();
                        Application.Current.MainPage = new AppShell();
                        await _routingService.NavigateTo("///main/userhome");
                    }
                }
                break;
            case LoginStateEnum.NotLogged:
            default:
                Application.Current.MainPage = new NavigationPage(new LoginPage());
                break;
        }
    }
    private async Task CompareLocalMobileVersion(CancellationToken token)
    {
        OperationResult<MobileConfig> result = await _getLastAppVersion.Invoke(this.CancellationTokenSource.Token);
        // A null result or null data skips the check. Platforms other than Android and iOS never
        // compare versions.
        if (result != null && result.Data != null)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    if (currentVersion != result.Data.AndroidLastVersion)
                    {
                        await OpenConfirmPopup(Pr_OnConfirmEventToStore, Pr_OnCloseEventTerminate, "Actualizar", "Cancelar");
                    }
                    break;
                case Device.iOS:
                    if (currentVersion != result.Data.iOSLastVersion)
                    {
                        await OpenConfirmPopup(Pr_OnConfirmEventToStore, Pr_OnCloseEventTerminate, "Actualizar", "Cancelar");
                    }
                    break;
            }
        }
    }

    async Task OpenStore()
    {
        string webUrl = string.Empty;
        if (Device.RuntimePlatform == Device.Android)
        {
            webUrl = "https://play.google.com/store/apps/details?id=" + AppInfo.PackageName;
        }
        else if (Device.RuntimePlatform == Device.iOS)
        {
            // The current region name, lowercased, becomes the country path segment. For example,
            // a region of "ES" gives "es".
            string country = RegionInfo.CurrentRegion.Name.ToLower();
            webUrl = string.Format("https://itunes.apple.com/{0}/app/{1}/id{2}?mt=8", country, _currentConfiguration.iOSAppStoreName, _currentConfiguration.iOSAppStoreId);
        }
        await Browser.OpenAsync(webUrl, BrowserLaunchMode.SystemPreferred);
        // After the store opens, the app sends the same Shutdown message as Cancel, so both
        // buttons end the session.
        Pr_OnCloseEventTerminate(null, null);
    }
    /// <summary>
    /// Declared async void so it can match the EventHandler signature that the popup takes.
    /// </summary>
    private async void Pr_OnConfirmEventToStore(object sender, object e)
    {
        await OpenStore();
    }

    private void Pr_OnCloseEventTerminate(object sender, object e)
    {
        MessagingCenter.Send(new GenericMessage(), "Shutdown");
    }

    async Task OpenConfirmPopup(EventHandler<object> ConfirmEvent = null, EventHandler<object> CloseEvent = null, string confirmText = null, string cancelText = null)
    {
        string message = "Para continuar usando la aplicación con nuevas mejoras, es necesario actualizar.";
        // Background taps do not dismiss the popup, so the user has to choose one of its two
        // buttons.
        bool closeWhenBackgroundIsClicked = false;

        ConfirmPopup modal = new ConfirmPopup(message, ConfirmEvent, CloseEvent, false, confirmText, cancelText);

        ScaleAnimation animation = new ScaleAnimation
        {
            PositionIn = MoveAnimationOptions.Right,
            PositionOut = MoveAnimationOptions.Left,
        };
        modal.Animation = animation;
        modal.CloseWhenBackgroundIsClicked = closeWhenBackgroundIsClicked;

        await PopupNavigation.Instance.PushAsync(modal);
    }

    /// <summary>
    /// Any exception is reported to App Center Crashes and swallowed, so navigation to home still
    /// happens.
    /// </summary>
    private async Task UpdateNotificationsCount()
    {
        try
        {
            GetActualUser _getActualUser = App.ServiceProvider.GetService<GetActualUser>();
            UpdateActualUser _updateActualUser = App.ServiceProvider.GetService<UpdateActualUser>();
            var actualUser = _getActualUser.Invoke();

            if (actualUser != null)
            {
                GetNotifications _getNotifications = App.ServiceProvider.GetService<GetNotifications>();
                // Uses its own new token, separate from Init's source. The same user object is
                // then passed to UpdateActualUser.
                await _getNotifications.Invoke(new System.Threading.CancellationTokenSource().Token, actualUser);
                _updateActualUser.Invoke(actualUser);
            }
        }
        catch (Exception ex)
        {
            Crashes.TrackError(ex);
        }
    }
}
