// Stand-in for Xamarin.Forms' Android platform (the part that Forms.Init sets up in MainActivity):
// Device.PlatformServices, Device.Info and the system resources, without any screen. Pages live
// as plain Xamarin.Forms objects; the console (ConsoleUi) reads them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyviRo.Host.Platform
{
    public static class HeadlessPlatform
    {
        static readonly HttpClient http = new HttpClient();

        public static UiThread Ui { get; private set; }

        /// <summary>Addresses the app asked the phone to open (tel:, sms:, mailto:, http:).</summary>
        public static event Action<Uri> UriOpened;

        public static void Init()
        {
            if (Ui != null)
                return;
            Ui = new UiThread();
            Ui.Invoke(() =>
            {
                Device.PlatformServices = new Services();
                Device.Info = new Info();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            });
            Ui.AfterEachWork = RaiseAppearing;
            // The phone knows when it is on the network: HttpClient reports each request's start and end.
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.Request")
                            Ui.RequestStarted();
                        else if (e.Key == "System.Net.Http.Response")
                            Ui.RequestEnded();
                    }));
            }));
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;

            public Observer(Action<T> next) => this.next = next;

            public void OnNext(T value) => next(value);

            public void OnError(Exception error) { }

            public void OnCompleted() { }
        }

        static Page visible;

        /// <summary>
        /// What Android's renderers do when another page comes to the front: the page left gets
        /// Disappearing and the page shown gets Appearing.
        /// </summary>
        static void RaiseAppearing()
        {
            var page = VisiblePage(Application.Current?.MainPage);
            if (page == visible)
                return;
            var left = visible;
            visible = page;
            left?.SendDisappearing();
            page?.SendAppearing();
        }

        /// <summary>The page on the screen: the top modal, else the leaf of the main page.</summary>
        public static Page VisiblePage(Page page)
        {
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
                page = modal;
            while (true)
            {
                if (page is MasterDetailPage master)
                    page = master.Detail;
                else if (page is FlyoutPage flyout)
                    page = flyout.Detail;
                else if (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                else
                    return page;
            }
        }

        sealed class Services : IPlatformServices
        {
            public bool IsInvokeRequired => !Ui.IsCurrent;

            /// <summary>
            /// Always light here, whereas Xamarin.Forms on Android reports the dark or light theme
            /// that is set on the device.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Ui.Post(action);

            public Ticker CreateTicker() => new NoTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Large: return 20;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every name gives Color.Default in this stub, whereas Xamarin.Forms on Android looks
            /// the name up among the platform's system colors.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await http.GetAsync(uri, cancellationToken);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

            public void OpenUriAction(Uri uri)
            {
                Console.WriteLine("[phone opens] " + uri.OriginalString);
                UriOpened?.Invoke(uri);
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Ui.Post(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }

            public void QuitApplication() { }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Every view measures 100 by 20 here, whatever the view or the constraints,
                // whereas Android measures the native view against them.
                return new SizeRequest(new Size(100, 20));
            }
        }

        /// <summary>No frame clock: animations jump to their end at once.</summary>
        sealed class NoTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void DisableTimer() { }

            protected override void EnableTimer() { }
        }

        sealed class Info : DeviceInfo
        {
            /// <summary>
            /// These are fixed sizes for a 1080 by 1920 screen at scale 3 (1080 / 3 = 360 wide). On
            /// Android they are read from the device's display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // The six device styles are empty Label styles here, with no font or color
                // setters, unlike the Android ones, which set them.
                var dictionary = new ResourceDictionary();
                foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey,
                    Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                    dictionary[key] = new Style(typeof(Label));
                return dictionary;
            }
        }

        /// <summary>The app's private storage, in a folder of this machine.</summary>
        sealed class Store : IIsolatedStorageFile
        {
            static readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyviRo", "store");

            static string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }
}
