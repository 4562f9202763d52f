// Stand-in for Plugin.FirebasePushNotification.Abstractions.IFirebasePushNotification: the push
// events, and the calls a host uses to raise them.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification.Abstractions
{
    public interface IFirebasePushNotification
    {
        /// <summary>
        /// The person tapped a notification.
        /// </summary>
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        /// <summary>
        /// A push arrived.
        /// </summary>
        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        void RaiseNotificationOpened(IDictionary<string, object> data);

        void RaiseNotificationReceived(IDictionary<string, object> data);
    }
}
