// Stand-in for the Android head's Firebase message receiver: every second it fetches the pushes
// the server queued for this device's token (api/_push) and raises App.OnReceiverMessage with
// each one's data on the UI thread, as the receiver does while the app is open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using CyviRo.Host.Platform;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;

namespace CyviRo.Host.Services
{
    public static class HostPushReceiver
    {
        static readonly HttpClient http = new HttpClient();
        static readonly object gate = new object();
        static Timer timer;
        static Dictionary<string, string> last;

        /// <summary>Opens the last push received, as a tap on it in the notification list does.</summary>
        public static void OpenLast()
        {
            if (last != null)
                ((FirebasePushNotificationManager)CrossFirebasePushNotification.Current).RaiseNotificationOpened(last.ToDictionary(p => p.Key, p => (object)p.Value));
        }

        public static void Start()
        {
            timer ??= new Timer(_ => Fetch(), null, 1000, 1000);
        }

        /// <summary>Fetches now; the pushes are raised before WaitIdle returns.</summary>
        public static void Fetch()
        {
            lock (gate)
            {
                try
                {
                    string url = (Environment.GetEnvironmentVariable("CYVIRO_API_URL") ?? "http://127.0.0.1:5080/").TrimEnd('/');
                    // Only a device that has its token (made at sign-in) gets pushes.
                    if (!File.Exists(HostPushToken.TokenFile))
                        return;
                    string token = File.ReadAllText(HostPushToken.TokenFile);
                    string body = http.GetStringAsync(url + "/api/_push?token=" + Uri.EscapeDataString(token)).Result;
                    foreach (var data in JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(body) ?? new List<Dictionary<string, string>>())
                    {
                        last = data;
                        HeadlessPlatform.Ui.Post(() => App.OnReceiverMessage?.Invoke(data, EventArgs.Empty));
                    }
                }
                catch (Exception)
                {
                    // No server or no answer: the next tick tries again.
                }
            }
        }
    }
}
