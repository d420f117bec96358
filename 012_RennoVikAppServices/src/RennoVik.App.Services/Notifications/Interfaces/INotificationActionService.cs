/*
 * Contract that triggers a PushAction.
 */
using RennoVik.App.Domain.Notifications;

namespace RennoVik.App.Services.Notifications.Interfaces
{
    public interface INotificationActionService
    {
        void TriggerAction(PushAction pushAction);
    }
}
