/*
 * Shows the app version in a guest flyout footer and, when login is tapped, replaces the main page
 * with a navigation page holding a login page while a loading popup is shown; a busy flag ignores
 * repeated taps during the swap.
 */
using System;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Login.Views;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RennoVik.App.UI.Footer.Views;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FlyoutFooterGuestView
{
    private bool _isBusy;
    public FlyoutFooterGuestView()
    {
        InitializeComponent();

        var version = VersionTracking.CurrentVersion;
        // A current version of "1.2.0" displays as "Versión-1.2.0".
        app_version.Text = $"Versión-{version}";
    }

    private async void LogInCommand(object sender, EventArgs e)
    {
        // Taps arriving before the previous swap finishes return here.
        if (_isBusy)
            return;

        _isBusy = true;

        var loading = new LoadingPopup();
        var animation = new ScaleAnimation
        {
            PositionIn = MoveAnimationOptions.Right,
            PositionOut = MoveAnimationOptions.Left
        };

        loading.Animation = animation;
        // Background taps cannot close the popup, so it stays up until the PopAsync below.
        loading.CloseWhenBackgroundIsClicked = false;
        await PopupNavigation.Instance.PushAsync(loading);

        Application.Current.MainPage = new NavigationPage(new LoginPage());

        await PopupNavigation.Instance.PopAsync();

        _isBusy = false;
    }
}
