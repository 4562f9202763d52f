using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ApiServer;
using CyviRo.Host;
using CyviRo.Host.Platform;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Prism.Common;
using Prism.Navigation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyviRo.Tests
{
    /// <summary>
    /// One test's phone and server: the server stand-in on a free loopback port, then the app
    /// started as the host starts it, worked through the host's console.
    /// </summary>
    public sealed class AppDriver : IAsyncDisposable
    {
        static readonly string dataHome = Path.Combine(Path.GetTempPath(), "cyviro-tests-" + Guid.NewGuid().ToString("N"));

        readonly WebApplication server;

        public Store Server { get; }
        public App App { get; private set; }
        public ConsoleUi Ui { get; private set; }
        public string Screen { get; private set; }

        AppDriver(WebApplication server)
        {
            this.server = server;
            Server = server.Services.GetRequiredService<Store>();
            Launch();
        }

        void Launch()
        {
            // As in a new process: the forced profile update of an earlier run is not pending, and
            // the push handlers that App.OnStart adds once a process belong to this app.
            App.loginStart = false;
            App.IsFirstLoad = false;
            App.OnReceiverMessage = null;
            App.OnNotifyOpened = null;
            Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current = new Plugin.FirebasePushNotification.FirebasePushNotificationManager();
            App = CyviRo.Host.Program.Start();
            Ui = new ConsoleUi(HeadlessPlatform.Ui, () => App.MainPage, () => CyviRo.Host.Program.GoBack(App)) { Out = TextWriter.Null };
            Screen = Ui.Render();
        }

        /// <summary>Quits the app and starts it again on the same phone and server.</summary>
        public void Restart()
        {
            CloseDialogs();
            Launch();
        }

        /// <summary>A phone with no saved session or account, and a freshly seeded server.</summary>
        public static async Task<AppDriver> StartAsync()
        {
            // Before the app's types load: its database and settings go under this folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            // The previous test's database connections stay pooled: close them before their files go.
            SQLite.SQLiteAsyncConnection.ResetPool();
            if (Directory.Exists(dataHome))
                Directory.Delete(dataHome, true);
            // The folder must exist when App's database path is read: a missing one reads as "".
            Directory.CreateDirectory(dataHome);
            // As in a new process: the contacts are downloaded again.
            CyviRo.App.IsDanhBa = false;
            Plugin.Calendars.CrossCalendars.Current = new Plugin.Calendars.CalendarsImplementation();
            var server = ApiServerHost.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await server.StartAsync();
            Environment.SetEnvironmentVariable("CYVIRO_API_URL", server.Urls.First() + "/");
            return new AppDriver(server);
        }

        /// <summary>
        /// Runs a console command (tap N, type N text, …) and reads the screen it prints after it,
        /// with the toasts and dialogs that screen shows once.
        /// </summary>
        public string Do(string command)
        {
            // Execute prints the screen with its toasts and banners, which a render shows only once.
            var printed = new StringWriter();
            Ui.Out = printed;
            Ui.Execute(command);
            Ui.Out = TextWriter.Null;
            string text = printed.ToString();
            int start = text.IndexOf("== ", StringComparison.Ordinal);
            Screen = start >= 0 ? text.Substring(start) : Ui.Render();
            return Screen;
        }

        /// <summary>The number the console gives the first element whose line contains text.</summary>
        public int Find(string text)
        {
            var line = Screen.Split('\n').FirstOrDefault(l => l.Contains(text) && l.TrimStart().Length > 0 && char.IsDigit(l.TrimStart()[0]));
            Assert.True(line != null, "no element with \"" + text + "\" on\n" + Screen);
            return int.Parse(line.TrimStart().Split('.')[0]);
        }

        /// <summary>Signs in from the login page; on the activation page, enters the code the server sent.</summary>
        public string SignIn(string user, string password, bool activate = true)
        {
            Do("type " + Find("Tài khoản") + " " + user);
            Do("type " + Find("Mật khẩu") + " " + password);
            Do("tap " + Find("Đăng nhập"));
            if (activate && Screen.StartsWith("== Login_CodeKichHoatView"))
                EnterCode(LastCode);
            return Screen;
        }

        /// <summary>The last activation code the server sent (its text message ends with it).</summary>
        public string LastCode => Server.SmsOutbox.Last().Text.Split(' ').Last();

        /// <summary>On the activation page: types the code and taps the button.</summary>
        public string EnterCode(string code)
        {
            Do("type " + Find("Mã kích hoạt") + " " + code);
            return Do("tap " + Find("[button] Kích hoạt"));
        }

        /// <summary>
        /// Opens path as a caller does, through the visible page's navigation service, with
        /// parameters as name/value pairs.
        /// </summary>
        public string Open(string path, params object[] parameters)
        {
            HeadlessPlatform.Ui.Invoke(() =>
            {
                var model = PageUtilities.GetCurrentPage(App.MainPage).BindingContext;
                var service = (INavigationService)model.GetType().GetProperty("NavigationService", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(model);
                var p = new NavigationParameters();
                for (int i = 0; i + 1 < parameters.Length; i += 2)
                    p.Add((string)parameters[i], parameters[i + 1]);
                service.NavigateAsync(path, p);
            });
            return Do("wait");
        }

        /// <summary>Signs the seed user in as a finished sign-in leaves the settings, then opens path.</summary>
        public string OpenAs(string userName, string path, params object[] parameters)
        {
            var u = Server.Users.First(x => x.UserName == userName);
            // The device token a sign-in registers, so the server's pushes reach this phone.
            lock (Server)
                Server.DeviceTokens.Add(new DeviceToken { UserID = u.UserID, UserName = u.UserName, Token = new CyviRo.Host.Services.HostPushToken().Speak("").Result, Activated = true, Online = true });
            var s = App._appSetting;
            s.UserID = u.UserID; s.DonViID = u.DonViID; s.PhongBanID = u.PhongBanID?.ToString(); s.PhanQuyen = u.PhanQuyen;
            s.UserName = u.UserName; s.FullName = u.HoTen; s.IsLogin = true;
            return Open(path, parameters);
        }

        /// <summary>Logs out from the left menu, answering whether to keep the account.</summary>
        public string LogOut(bool keep)
        {
            Do("tap " + Find("[menu] open"));
            Do("tap " + Find("Đăng xuất"));
            return Do(keep ? "yes" : "2");
        }

        /// <summary>Fills in the profile page's password fields and taps Lưu.</summary>
        public string ChangePassword(string old, string password, string again)
        {
            Do("type " + Find("Mật khẩu hiện tại") + " " + old);
            Do("type " + Find("Mật khẩu mới") + " " + password);
            Do("type " + Find("Nhập lại mật khẩu mới") + " " + again);
            return Do("tap " + Find("Lưu"));
        }

        /// <summary>Dismisses the dialogs left open, as quitting the app does (the console keeps them across apps).</summary>
        void CloseDialogs()
        {
            while (Screen.Contains("\n    answer: "))
                Do("no");
        }

        public async ValueTask DisposeAsync()
        {
            CloseDialogs();
            await server.StopAsync();
            await server.DisposeAsync();
        }
    }
}
