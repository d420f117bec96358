/*
 * Footer for the flyout menu that shows the app version and a log-off button, whose visibility
 * follows the "ShowMenuUser" and "HideMenuUser" messages. Tapping log-off shows a loading popup,
 * then runs the LogOff use case and clears the current user. It then broadcasts
 * "UpdateSelectedUnit", makes a new login page the root, and closes the popup.
 */
using System.Threading;
using RennoVik.App.Domain.Common;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UseCases.Account;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Footer.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutFooterView : ContentView
    {
        private ICurrentConfiguration _currentConfiguration;
        private LogOff _logoff;
        private IRoutingService _routingService;
        /// <summary>
        /// Ignores repeated taps while a log-off is running; it is reset only at the end of
        /// LogOffCommand.
        /// </summary>
        private bool _isBusy = false;

        public FlyoutFooterView()
        {
            InitializeComponent();
            // The services come from App.ServiceProvider when the view is built, so they must be
            // registered before this view exists.
            _logoff = App.ServiceProvider.GetService<LogOff>();
            _routingService = App.ServiceProvider.GetService<IRoutingService>();
            _currentConfiguration = App.ServiceProvider.GetService<ICurrentConfiguration>();

            MessagingCenter.Subscribe<GenericMessage>(this, "ShowMenuUser", (obj) =>
            {
                btn_logoff.IsVisible = true;
            });
            MessagingCenter.Subscribe<GenericMessage>(this, "HideMenuUser", (obj) =>
            {
                btn_logoff.IsVisible = false;
            });

            var version = VersionTracking.CurrentVersion;

            // A version string of 1.2.0, for example, is shown as "Versión-1.2.0".
            app_version.Text = "Versión-" + version;
        }

        async void LogOffCommand(object sender, System.EventArgs e)
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            var loading = new LoadingPopup();
            var animation = new ScaleAnimation();
            animation.PositionIn = MoveAnimationOptions.Right;
            animation.PositionOut = MoveAnimationOptions.Left;
            loading.Animation = animation;
            // Background taps cannot close the loading popup while log-off runs.
            loading.CloseWhenBackgroundIsClicked = false;
            await PopupNavigation.Instance.PushAsync(loading);

            // This method never cancels the token source.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            await _logoff.Invoke(cancellationTokenSource.Token);
            // The user is cleared before "UpdateSelectedUnit" is sent, so its handlers run with no
            // current user.
            App.ActualUser = null;
            MessagingCenter.Send(new GenericMessage(), "UpdateSelectedUnit");
            // Replacing MainPage drops the current navigation; the loading popup is still open and
            // is popped afterwards.
            Application.Current.MainPage = new NavigationPage(new LoginPage());

            await PopupNavigation.Instance.PopAsync();
            _isBusy = false;
        }
    }
}
