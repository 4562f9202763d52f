/*
 * Contract for showing notifications either as pushed notifications or as snackbars, each with
 * string key-value data attached. PushNotify takes an optional DateTime notifyTime that defaults
 * to null. The snackbar overloads differ by whether an avatar and a NotificationResult callback
 * are supplied. NotificationTypeUpdate takes a flag named isNotNotify, the opposite sense of the
 * isNotify flag on IToastNotificator.
 */
using System;
using System.Collections.Generic;

namespace CyviRo.Services.Notifications
{
    public interface ILocalNotifications
    {
        void PushNotify(string title, string body, IDictionary<string, string> data, DateTime? notifyTime = null);
        void PushNotify(string title, string body, Action<NotificationResult> callback, IDictionary<string, string> data, DateTime? notifyTime = null);
        void PushSnackbar(string title, string body, String avatar, IDictionary<string, string> data);
        void PushSnackbar(string title, string body, String avatar, Action<NotificationResult> callback, IDictionary<string, string> data);
        void PushSnackbar(string title, string body, IDictionary<string, string> data);
        void PushSnackbar(string title, string body, Action<NotificationResult> callback, IDictionary<string, string> data);
        void NotificationTypeUpdate(bool isNotNotify);
    }
}
