/*
 * Relays a push action to ActionTriggered subscribers synchronously on the caller's thread. With
 * no subscribers, the action is dropped.
 */
using RennoVik.App.Domain.Notifications;
using RennoVik.App.Services.Notifications.Interfaces;
using System;

namespace RennoVik.App.Services
{
    public class PushNotificationActionService : IPushNotificationActionService
    {
        public event EventHandler<PushAction> ActionTriggered;

        public void TriggerAction(PushAction pushAction)
        {
            ActionTriggered?.Invoke(this, pushAction);
        }
    }
}
