/*
 * Contract for sending a notification from INotificationOptions, either awaited for a
 * NotificationResult or with a callback. It also lists and cancels delivered notifications,
 * forwards system events, and switches the notification type.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;

namespace CyviRo.Services.Notifications
{
    public interface IToastNotificator
    {
        Task<NotificationResult> Notify(INotificationOptions options);
        void Notify(Action<NotificationResult> callback, INotificationOptions options);
        Task<IList<Notification>> GetDeliveredNotifications();
        void CancelAllDelivered();
        void SystemEvent(object args);
        void NotificationTypeUpdate(bool isNotify);
    }
}
