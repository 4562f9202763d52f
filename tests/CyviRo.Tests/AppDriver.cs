using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using CyviRo.Host;
using CyviRo.Host.Platform;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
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
        public App App { get; }
        public ConsoleUi Ui { get; }
        public string Screen { get; private set; }

        AppDriver(WebApplication server)
        {
            this.server = server;
            Server = server.Services.GetRequiredService<Store>();
            App = CyviRo.Host.Program.Start();
            // A new phone has not downloaded its contacts in this run yet.
            CyviRo.App.IsDanhBa = false;
            Ui = new ConsoleUi(HeadlessPlatform.Ui, () => App.MainPage, () => CyviRo.Host.Program.GoBack(App)) { Out = TextWriter.Null };
            Screen = Ui.Render();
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
            var server = ApiServerHost.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await server.StartAsync();
            Environment.SetEnvironmentVariable("CYVIRO_API_URL", server.Urls.First() + "/");
            return new AppDriver(server);
        }

        /// <summary>Runs a console command (tap N, type N text, …) and reads the screen after it.</summary>
        public string Do(string command)
        {
            // Execute prints the screen with its toasts and banners, which a render shows only once.
            var printed = new StringWriter();
            Ui.Out = printed;
            Ui.Execute(command);
            Ui.Out = TextWriter.Null;
            int at = printed.ToString().IndexOf("== ");
            Screen = at >= 0 ? printed.ToString().Substring(at) : Ui.Render();
            return Screen;
        }

        /// <summary>The number the console gives the first element whose line contains text.</summary>
        public int Find(string text)
        {
            var line = Screen.Split('\n').FirstOrDefault(l => l.Contains(text) && l.TrimStart().Length > 0 && char.IsDigit(l.TrimStart()[0]));
            Assert.True(line != null, "no element with \"" + text + "\" on\n" + Screen);
            return int.Parse(line.TrimStart().Split('.')[0]);
        }

        /// <summary>
        /// Signs a seed user in as a finished sign-in leaves the settings (no login pages), then
        /// opens path with the navigation of the visible page's view model.
        /// </summary>
        public string OpenAs(string userName, string path)
        {
            var u = Server.Users.First(x => x.UserName == userName);
            // The device token a sign-in registers, so the server's pushes reach this phone.
            lock (Server)
                Server.DeviceTokens.Add(new DeviceToken { UserID = u.UserID, UserName = u.UserName, Token = new CyviRo.Host.Services.HostPushToken().Speak("").Result, Activated = true, Online = true });
            HeadlessPlatform.Ui.Invoke(() =>
            {
                var s = CyviRo.App._appSetting;
                s.IsLogin = true;
                s.UserID = u.UserID;
                s.DonViID = u.DonViID;
                s.PhongBanID = u.PhongBanID?.ToString();
                s.PhanQuyen = u.PhanQuyen;
                s.UserName = u.UserName;
                s.FullName = u.HoTen;
                var page = Prism.Common.PageUtilities.GetCurrentPage(App.MainPage);
                var nav = (Prism.Navigation.INavigationService)page.BindingContext.GetType()
                    .GetProperty("NavigationService", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
                    .GetValue(page.BindingContext);
                nav.NavigateAsync(path);
            });
            HeadlessPlatform.Ui.WaitIdle(TimeSpan.FromSeconds(10));
            Screen = Ui.Render();
            return Screen;
        }

        public async ValueTask DisposeAsync()
        {
            await server.StopAsync();
            await server.DisposeAsync();
        }
    }
}
