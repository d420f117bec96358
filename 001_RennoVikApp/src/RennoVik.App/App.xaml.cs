using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Common;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Domain.Notifications;
using RennoVik.App.Services;
using RennoVik.App.Services.Notifications.Interfaces;
using RennoVik.App.UI.Notifications.Views;
using RennoVik.App.UI.Registration.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.App.UseCases.Notification;
using Akavache;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App
{
    public partial class App : Xamarin.Forms.Application
    {
        public static IServiceProvider ServiceProvider { get; set; }

        public static double DeviceDisplayHeight { get; set; }
        public static double DeviceDisplayWidth { get; set; }

        public static User ActualUser { get; set; }

        public static bool SuccessExternalLogin { get; set; }
        public App()
        {
            InitializeComponent();
            VersionTracking.Track();

            Current.UserAppTheme = OSAppTheme.Light;
            DeviceDisplayWidth = DeviceDisplay.MainDisplayInfo.Width;
            MainPage = new UI.Loading.Views.LoadingPage();
        }

        protected override void OnStart()
        {
            // Akavache uses ApplicationName for its storage location, so it is set before
            // initialization.
            BlobCache.ApplicationName = "RennoVik";
            BlobCache.EnsureInitialized();

            AppCenter.Start("ios={APPCENTER_IOS_SECRET};android={APPCENTER_ANDROID_SECRET};",
                   typeof(Analytics), typeof(Crashes));
            var service = ServiceContainer.Resolve<IPushNotificationActionService>();
            service.ActionTriggered += NotificationActionTriggered;

        }

        protected override void OnSleep()
        {
        }

        protected override async void OnResume()
        {

            MessagingCenter.Send(new GenericMessage(),"AppOnResume");
            await UpdateNotificationsCount();
        }


        private async System.Threading.Tasks.Task UpdateNotificationsCount()
        {
            try
            {
                var getUser = ServiceProvider.GetService<GetActualUser>();
                var actualUser = getUser.Invoke();
                if (actualUser is not null)
                {
                    var getNotifications = ServiceProvider.GetService<GetNotifications>();
                    var c = new CancellationTokenSource().Token;

                    var count = await getNotifications.Invoke(c, actualUser);
                    // If no count comes back, the bell keeps its previous value.
                    if (count.HasValue) MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountBell", count.Value);
                }
            }
            catch (Exception e)
            {
                // OnResume is async void, so an escaping exception could not be caught by a
                // caller; errors are reported instead.
                Crashes.TrackError(e);
            }
        }


        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            var currentConfigurationService = ServiceProvider.GetService<ICurrentConfiguration>();
            var currentConfiguration = currentConfigurationService.Web;
            // Only links under the configured web base are handled. The URI is lowercased but
            // compared ordinally, so the configured value must be lowercase to ever match.
            if (!uri.ToString().ToLowerInvariant().StartsWith(currentConfiguration, StringComparison.Ordinal))
            {
                return;
            }

            List<string> listSegments = uri.Segments.ToList();
            // Segments keep their trailing slash ("account/"), so a substring match is used rather
            // than equality.
            if (!listSegments.Any(s => s.ToLower().Contains("account")))
            {
                return;
            }

            if (listSegments.Any(s => s.ToLower().Contains("resetpassword")))
            {
                // The token is the final segment: "/account/resetpassword/abc" gives segments "/",
                // "account/", "resetpassword/", "abc", so "abc" is passed.
                var lastSegment = listSegments.Last();
                Current.MainPage = new ChangePasswordPage(lastSegment);

            }

            base.OnAppLinkRequestReceived(uri);
        }


        private void NotificationActionTriggered(object sender, PushAction action)
        {
            HandleNotificationAction(action);
        }

        public static void HandleNotificationAction(PushAction action)
        {


            // The handler replaces MainPage, which must happen on the UI thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {

                    if (action is not null && !string.IsNullOrEmpty(action.NotificacionId))
                    {
                        var notificationId = action.NotificacionId.ToLower().Trim();
                        // A whitespace-only id passes the first check but is empty after Trim, so
                        // it is dropped here.
                        if (!string.IsNullOrEmpty(notificationId))
                        {
                            Current.MainPage = new AppShell();
                            // Shell.Current is read only after this pause, once the new AppShell
                            // has replaced MainPage.
                            await Task.Delay(500);
                            await Shell.Current.Navigation.PushAsync(new NotificationDetailPage(notificationId));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });
        }

    }
}
