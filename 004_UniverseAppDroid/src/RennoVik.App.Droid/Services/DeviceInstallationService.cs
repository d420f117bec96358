/*
 * Builds the device registration used for push notifications through FCM. It checks that Google
 * Play services are present and that an FCM token is stored in Token. It then packs the Android
 * id, the fcm platform and the token, plus the caller's tags, into a DeviceInstallation. When a
 * check fails it throws, with a message that explains the Play services problem when it can.
 */
using Android.Gms.Common;
using RennoVik.App.Services.Notifications.Interfaces;
using BRILATIA.Framework.Azure.NotificationHub.Models;
using Android.App;
using Android.Provider;
using System;
using System.Text;
using System.Collections.Generic;

namespace RennoVik.App.Droid.Services
{
    public class DeviceInstallationService : IDeviceInstallationService
    {
        /// <summary>
        /// Set by the Firebase messaging service when a new token is issued. It stays empty until
        /// then, and GetDeviceInstallation throws.
        /// </summary>
        public string Token { get; set; }

        public bool NotificationsSupported
        {
            get
            {
                int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Application.Context);
                return resultCode == ConnectionResult.Success;
            }
        }

        public string GetDeviceId()
        {
            return Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }

        public DeviceInstallation GetDeviceInstallation(params string[] tags)
        {
            if (!NotificationsSupported)
            {
                throw new Exception(GetPlayServicesError());
            }

            if (string.IsNullOrWhiteSpace(Token))
            {
                throw new Exception("Unable to resolve token for FCM");
            }

            var installation = new DeviceInstallation
            {
                InstallationId = GetDeviceId(),
                Platform = "fcm",
                PushChannel = Token
            };
            // Tags are added as given, and duplicates are kept.
            installation.Tags.AddRange(tags);

            return installation;
        }

        string GetPlayServicesError()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Application.Context);

            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    return GoogleApiAvailability.Instance.GetErrorString(resultCode);
                else
                    return "This device is not supported";
            }
            // Reached only when this second Play services check succeeds, for example if
            // availability changed after the first check.
            return "An error occurred preventing the use of push notifications";
        }
    }
}
