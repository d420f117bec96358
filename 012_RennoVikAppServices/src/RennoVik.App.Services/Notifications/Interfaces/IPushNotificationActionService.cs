/*
 * Action service that also raises ActionTriggered, carrying the PushAction to subscribers.
 */
using RennoVik.App.Domain.Notifications;
using System;

namespace RennoVik.App.Services.Notifications.Interfaces
{
    public interface IPushNotificationActionService : INotificationActionService
    {
        event EventHandler<PushAction> ActionTriggered;
    }
}
