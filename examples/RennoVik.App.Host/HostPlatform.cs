// Stand-ins of the Android head's (004) platform services, for a start without a phone.
using System;
using BRILATIA.Framework.Azure.NotificationHub.Models;
using RennoVik.App.Framework.Abstractions;
using RennoVik.App.Services.Notifications.Interfaces;

namespace RennoVik.App.Host
{
    /// <summary>Stands in for 004's DeviceInstallationService: there is no Firebase here, so push notifications are
    /// not supported and no FCM token arrives unless one is handed over as the head does (Token).</summary>
    public class HostDeviceInstallationService : IDeviceInstallationService
    {
        private readonly string _deviceId = Guid.NewGuid().ToString("N");

        public string Token { get; set; }

        public bool NotificationsSupported => false;

        public string GetDeviceId() => _deviceId;

        public DeviceInstallation GetDeviceInstallation(params string[] tags)
        {
            if (string.IsNullOrWhiteSpace(Token))
            {
                throw new InvalidOperationException("Unable to resolve token for FCM");
            }

            var installation = new DeviceInstallation { InstallationId = GetDeviceId(), Platform = "fcm", PushChannel = Token };
            installation.Tags.AddRange(tags);
            return installation;
        }
    }

    /// <summary>Stands in for 004's AndroidDeviceInfo: this host has no SIM, so no phone number.</summary>
    public class HostDeviceInfo : IDeviceInfo
    {
        public string GetPhoneNumber() => string.Empty;
    }
}
