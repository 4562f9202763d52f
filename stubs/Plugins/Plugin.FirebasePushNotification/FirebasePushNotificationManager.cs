// Stand-in for the platform part of Plugin.FirebasePushNotification. There is no Firebase here: the
// host, which fetches the pushes queued for it, reports them with RaiseNotificationReceived, and a
// tap on one with RaiseNotificationOpened. Handlers run on the calling thread.
using System;
using System.Collections.Generic;
using Plugin.FirebasePushNotification.Abstractions;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public void RaiseNotificationOpened(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
        }

        public void RaiseNotificationReceived(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
        }
    }
}
