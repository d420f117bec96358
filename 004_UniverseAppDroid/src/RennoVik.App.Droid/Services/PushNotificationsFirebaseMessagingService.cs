/*
 * Firebase messaging service that handles token refresh and incoming pushes. A new token is stored
 * on the device installation service and starts a new registration. Each received message makes
 * the app fetch notifications again and broadcast the new count in the same "JobCompleteAction"
 * form the scheduled job uses. Dependencies are resolved from ServiceContainer on first use.
 */
using System;
using Android.App;
using RennoVik.App.Services;
using Firebase.Messaging;
using Android.Content;
using RennoVik.App.Services.Notifications.Interfaces;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.Droid.Services
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushNotificationsFirebaseMessagingService : FirebaseMessagingService
    {
        IPushNotificationActionService _notificationActionService;
        // Resolved on first access and then cached in the field.
        IPushNotificationActionService NotificationActionService =>
            _notificationActionService ?? (_notificationActionService = ServiceContainer.Resolve<IPushNotificationActionService>());

        INotificationRegistrationService _notificationRegistrationService;
        INotificationRegistrationService NotificationRegistrationService =>
            _notificationRegistrationService ?? (_notificationRegistrationService = ServiceContainer.Resolve<INotificationRegistrationService>());

        IDeviceInstallationService _deviceInstallationService;
        IDeviceInstallationService DeviceInstallationService =>
            _deviceInstallationService ?? (_deviceInstallationService = ServiceContainer.Resolve<IDeviceInstallationService>());


        public override void OnNewToken(string token)
        {
            DeviceInstallationService.Token = token;


            NotificationRegistrationService.RefreshRegistrationAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    // This throw runs inside the continuation, so the failure stays in that
                    // continuation task and does not reach OnNewToken's caller.
                    throw task.Exception;
                }
            });
        }

        // As async void, it is not awaited by Firebase. Errors from the fetch are only reported to
        // App Center.
        public override async void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                var jobScheduler = App.ServiceProvider.GetService<RennoVik.App.Framework.Jobs.Interfaces.INotificationJob>();
                var count = await jobScheduler.RequestNotifications();
                // A null count means nothing to report, so no broadcast is sent.
                if (count != null)
                {
                    Intent messageIntent = new Intent("JobCompleteAction");
                    messageIntent.PutExtra("UpdatedNotificationCount", (int)count);
                    BaseContext.SendBroadcast(messageIntent);
                }
            }
            catch (Exception exception)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(exception);
            }
        }

    }
}
