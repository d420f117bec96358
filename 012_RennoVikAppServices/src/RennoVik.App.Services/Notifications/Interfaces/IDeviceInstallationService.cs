/*
 * Contract for the device side of push notifications: the push token, whether notifications are
 * supported, a device id, and building a DeviceInstallation for the given tags.
 */
using BRILATIA.Framework.Azure.NotificationHub.Models;

namespace RennoVik.App.Services.Notifications.Interfaces
{
    public interface IDeviceInstallationService
    {
        string Token { get; set; }

        bool NotificationsSupported { get; }

        string GetDeviceId();

        DeviceInstallation GetDeviceInstallation(params string[] tags);
    }
}
