// Stand-in for Plugin.FirebasePushNotification.CrossFirebasePushNotification: the push service.
using Plugin.FirebasePushNotification.Abstractions;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        /// <summary>
        /// Settable here, unlike the plugin's read-only Current.
        /// </summary>
        public static IFirebasePushNotification Current { get; set; } = new FirebasePushNotificationManager();
    }
}
