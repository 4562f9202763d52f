// Stand-in for the Android head's CrossLocalNotifications_Droid: notifications and in-app
// banners are shown at the host's console; the last banner's tap action is kept so that the
// console can tap it.
using System;
using System.Collections.Generic;
using CyviRo.Services.Notifications;

namespace CyviRo.Host.Services
{
    public class HostLocalNotifications : ICrossLocalNotifications, ILocalNotifications
    {
        public ILocalNotifications LocalNotifyManager => this;

        /// <summary>What tapping the last banner does; null when it does nothing.</summary>
        public static Action TapLastBanner { get; private set; }

        public void PushNotify(string title, string body, IDictionary<string, string> data, DateTime? notifyTime = null)
        {
            PushNotify(title, body, null, data, notifyTime);
        }

        public void PushNotify(string title, string body, Action<NotificationResult> callback, IDictionary<string, string> data, DateTime? notifyTime = null)
        {
            Show("notification", title, body, callback);
        }

        public void PushSnackbar(string title, string body, string avatar, IDictionary<string, string> data)
        {
            Show("banner", title, body, null);
        }

        public void PushSnackbar(string title, string body, string avatar, Action<NotificationResult> callback, IDictionary<string, string> data)
        {
            Show("banner", title, body, callback);
        }

        public void PushSnackbar(string title, string body, IDictionary<string, string> data)
        {
            Show("banner", title, body, null);
        }

        public void PushSnackbar(string title, string body, Action<NotificationResult> callback, IDictionary<string, string> data)
        {
            Show("banner", title, body, callback);
        }

        public void NotificationTypeUpdate(bool isNotNotify)
        {
        }

        static void Show(string kind, string title, string body, Action<NotificationResult> callback)
        {
            TapLastBanner = callback == null ? (Action)null : () => callback(new NotificationResult { Action = NotificationAction.Clicked });
            ConsoleUi.Note(kind, title + ": " + body);
        }
    }
}
