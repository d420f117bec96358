// Stand-ins of the Android head's (004) platform services, for a start without a phone.
using System;
using BRILATIA.Framework.Azure.NotificationHub.Models;
using RennoVik.App.Framework.Abstractions;
using RennoVik.App.Services.Notifications.Interfaces;

namespace RennoVik.App.Host
{
    /// <summary>Stands in for 004's DeviceInstallationService: there is no Firebase here, so push notifications are
    /// not supported and no FCM token ever arrives.</summary>
    public class HostDeviceInstallationService : IDeviceInstallationService
    {
        private readonly string _deviceId = Guid.NewGuid().ToString("N");

        public string Token { get; set; }

        public bool NotificationsSupported => false;

        public string GetDeviceId() => _deviceId;

        public DeviceInstallation GetDeviceInstallation(params string[] tags)
        {
            throw new InvalidOperationException("Push notifications are not supported on this host");
        }
    }

    /// <summary>Stands in for 004's AndroidDeviceInfo: this host has no SIM, so no phone number.</summary>
    public class HostDeviceInfo : IDeviceInfo
    {
        public string GetPhoneNumber() => string.Empty;
    }
}
