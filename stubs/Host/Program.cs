// The start: plays MainActivity of the Android head (CyviRo.Droid). It sets up the headless
// Xamarin.Forms platform, answers the plugins' questions at the console, loads the app as
// LoadApplication(new App(new AndroidInitializer())) does, and runs the text console.
using System;
using System.Reflection;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CyviRo.Host.Platform;
using Plugin.FilePicker;
using Plugin.Media;
using Prism.Common;
using Prism.Navigation;
using Xamarin.Forms;

namespace CyviRo.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var app = Start();
            new ConsoleUi(HeadlessPlatform.Ui, () => app.MainPage, () => GoBack(app)).Run(Console.In, Console.Out);
            return 0;
        }

        /// <summary>Starts the app on the UI thread, as the host does; tests start it the same way.</summary>
        public static App Start()
        {
            // The phone's own storage always exists: the app's database and settings go there.
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            HeadlessPlatform.Init();
            AnswerAtConsole();
            App app = null;
            HeadlessPlatform.Ui.Invoke(() =>
            {
                app = new App(new HostInitializer());
                app.SendStart();
            });
            HeadlessPlatform.Ui.WaitIdle(TimeSpan.FromSeconds(60));
            Services.HostPushReceiver.Start();
            return app;
        }

        /// <summary>What a person answers on the phone is asked at the console.</summary>
        static void AnswerAtConsole()
        {
            ((UserDialogsImplementation)UserDialogs.Instance).ConfirmHandler = async config =>
                await ConsoleUi.Ask(config.Message, new[] { config.OkText ?? "OK", config.CancelText ?? "Cancel" }) == (config.OkText ?? "OK");
            var media = (MediaImplementation)CrossMedia.Current;
            media.TakePhotoHandler = options => ConsoleUi.Ask("Chụp ảnh: đường dẫn tập tin ảnh", null);
            media.PickPhotoHandler = options => ConsoleUi.Ask("Chọn ảnh: đường dẫn tập tin ảnh", null);
            media.TakeVideoHandler = options => ConsoleUi.Ask("Quay video: đường dẫn tập tin video", null);
            ((FilePickerImplementation)CrossFilePicker.Current).PickFileHandler = types => ConsoleUi.Ask("Chọn tập tin: đường dẫn", null);
        }

        /// <summary>
        /// The phone's back key: the visible page's view model goes back through its own
        /// navigation service, as a back press does under Prism.
        /// </summary>
        public static Task GoBack(Application app)
        {
            var page = PageUtilities.GetCurrentPage(app.MainPage);
            var service = page?.BindingContext?.GetType()
                .GetProperty("NavigationService", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.GetValue(page.BindingContext) as INavigationService;
            return service?.GoBackAsync() ?? Task.CompletedTask;
        }
    }
}
