/*
 * Exposes the ILocalNotifications instance through a single read-only property.
 */
namespace CyviRo.Services.Notifications
{
    public interface ICrossLocalNotifications
    {
        ILocalNotifications LocalNotifyManager { get; }
    }
}
