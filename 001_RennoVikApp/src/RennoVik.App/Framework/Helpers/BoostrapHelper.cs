/*
 * Registers factories for the device-installation, push-action and notification-registration
 * services in ServiceContainer, so Begin must run before any of them is resolved. The caller
 * supplies the platform device factory, and the registration service is built with the configured
 * API URL.
 */
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Services;
using RennoVik.App.Services.Notifications;
using RennoVik.App.Services.Notifications.Interfaces;
using System;

namespace RennoVik.App.Framework.Helpers
{
    public class BoostrapHelper
    {
        public static void Begin(Func<IDeviceInstallationService> deviceInstallationService, ICurrentConfiguration currentConfiguration)
        {
            ServiceContainer.Register<IDeviceInstallationService>(deviceInstallationService);
            ServiceContainer.Register<IPushNotificationActionService>(() => new PushNotificationActionService());
            ServiceContainer.Register<INotificationRegistrationService>(() => new NotificationRegistrationService(currentConfiguration.ApiUrl));
        }
    }
}
