// Stand-in for the Plugin.FirebasePushNotification.Abstractions event arguments: the data of an
// opened or a received push.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification.Abstractions
{
    /// <summary>
    /// Carries only Data; the plugin's class also has an identifier and a notification category
    /// type.
    /// </summary>
    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data)
        {
            Data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> Data { get; }
    }
}
