/*
 * Contract for registering this device for push notifications with tags, deregistering it,
 * refreshing the registration, and checking whether a token is set.
 */
using System.Threading.Tasks;

namespace RennoVik.App.Services.Notifications.Interfaces
{
    public interface INotificationRegistrationService
    {
        Task DeregisterDeviceAsync();
        Task RegisterDeviceAsync(params string[] tags);

        bool IsTokenSetted();

        Task RefreshRegistrationAsync();
    }
}
