/*
 * Starts a Prism and Xamarin.Forms app: RegisterTypes fills the container with services and pages,
 * and OnInitialized builds the static shared services, sets colour resources, opens the first page
 * from the login flags and starts watching connectivity. OnStart wires three notification handlers
 * once per process, guarded by IsFirstLoad. A tapped notification goes through OpenNoifi, which
 * opens a document or calls goPageChat. A message that arrives while the app is open is written to
 * the SQLite chat history, then sent through MessagingCenter to the open chat page or shown as a
 * snackbar. goPageChat picks the chat page from the groupCode value.
 */
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;

using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Interfaces;
using CyviRo.Models;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.SQLite.LichSuChats;
using CyviRo.Services.Notifications;
using CyviRo.Views;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Prism.Navigation;
using Acr.UserDialogs;
using Xamarin.Essentials;
using CyviRo.HttpConnect;
using Syncfusion.Licensing;
using System.Threading.Tasks;
using CyviRo.Models.Login;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.ViewModels.Dashboard;
using CyviRo.ViewModels.Member;
using CyviRo.Views.Dashboard;
using CyviRo.Views.Member;
using CyviRo.Views.MenuLeft;
using CyviRo.ViewModels.MenuLeft;
using CyviRo.Views.DanhBa;
using CyviRo.ViewModels.DanhBa;
using CyviRo.Views.Chats.Modal;
using CyviRo.ViewModels.Chats.Modal;

namespace CyviRo
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Xét trạng thái click nhiều trên notification
        /// </summary>
        public static bool IsFirstLoad = false;
        /// <summary>
        /// Sự kiện click push notifi 
        /// </summary>
        public static EventHandler OnNotifyOpened;
        /// <summary>
        /// Sự kiện nhận push notifi khi ổng dụng đang mở
        /// </summary>
        public static EventHandler OnReceiverMessage;
        /// <summary>
        /// Built once by the static initializer from the per-user local application data folder, so
        /// every reader gets the same database file path.
        /// </summary>
        public static string sqlitepath =System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "dbDashboardTALLERIA.db3"
            );
        /// <summary>
        /// Set in OnInitialized from the container; the snackbar paths in the OnReceiverMessage
        /// handler read it, so they depend on OnInitialized having run first.
        /// </summary>
        private static ICrossLocalNotifications crossLocalNotifications;

        public static bool IsDanhBa=false;
        public static int IsHistory = 0;
        public static string Key_QH_CH_KH;
        /// <summary>
        /// Static and created at class load, so anything added stays for the life of the process
        /// and is shared by every page that reads it.
        /// </summary>
        public static List<string> listSearches = new List<string>();
        public static List<string> listSearches_CV = new List<string>();
        public static int flag_check = 0; 

        public static int ScreenHeight { get; set; }

        /// <summary>
        /// Passes a null initializer, so no platform-specific registrations are added to the
        /// container before RegisterTypes runs.
        /// </summary>
        public App() : this(null) { }
        public static bool loginStart;
        /// <summary>
        /// Starts true; the handler for tapped Firebase notifications in OnStart clears it before
        /// opening the chat.
        /// </summary>
        public bool flg_LoadMessage=true;

        /// <summary>
        /// These statics are filled in OnInitialized with new instances, not taken from the
        /// container, so they are separate objects from anything the container resolves for the
        /// same interfaces.
        /// </summary>
        public static IDependency _dependency;
        public static IAppSettings _appSetting;
        public static IHistorySQLite _historySQLite;
        public static INavigationService _navigationService;
        public static ICommon _common;
        public static ConnectServices _connectAPI;
        /// <summary>
        /// PrismApplication calls RegisterTypes and then OnInitialized during this construction, so
        /// the registrations below exist before the first navigation.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer) { }

        /// <summary>
        /// Every page reached by a navigation URI must be registered here; a name that is missing
        /// from the container makes NavigateAsync fail for that path.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Register gives transient lifetime, so each resolve of these interfaces builds a new
            // instance.
            containerRegistry.Register<ICommon, Common>();
            containerRegistry.Register<IAppSettings, AppSettings>();
            containerRegistry.Register<IHistorySQLite, HistorySQLite>();
            containerRegistry.Register<IDanhBaSQLite, DanhBaSQLite>();
            containerRegistry.Register<Ilogin, LoginSQLite>();

            // Registered so the "NavigationPage" segment in the start and chat URIs can be
            // resolved.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            // Each pair binds a page to its view model; the navigation key is the page class name,
            // which is the text that URIs such as "LoginView" use.
            containerRegistry.RegisterForNavigation<LoginView, LoginViewModel>();
            containerRegistry.RegisterForNavigation<LoginWithRememberView, LoginWithRememberViewModel>();
            containerRegistry.RegisterForNavigation<Login_CodeKichHoatView, Login_CodeKichHoatViewModel>();
            containerRegistry.RegisterForNavigation<ThongTinCaNhanView, ThongTinCaNhanViewModel>();
            containerRegistry.RegisterForNavigation<WaitingPageView, WaitingPageViewModel>();
            containerRegistry.RegisterForNavigation<MasterDetailPage_MainView, MasterDetailPageViewModel>();
            // No view model type is paired with this tabbed page here, unlike most other entries.
            containerRegistry.RegisterForNavigation<MainTabbedPageView>();
            // Fully qualified names are used because these namespaces are not imported; the key is
            // still only the class name, so two pages with the same class name in different
            // namespaces would share one key.
            containerRegistry.RegisterForNavigation<Views.LichCongTac.LichCongTacView, ViewModels.LichCongTac.LichCongTacViewModel>();
            containerRegistry.RegisterForNavigation<DanhBaView, DanhBaViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.TimKiem.TimKiemView, CyviRo.ViewModels.TimKiem.TimKiemViewModel>();
            // Its class name is used as the selectedTab value in goPageChat and is compared
            // against the current page name in the message handler.
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatLichSuView, CyviRo.ViewModels.Chats.ChatLichSuVM>();
            containerRegistry.RegisterForNavigation<Dashboard_MainView, Dashboard_MainViewModel>();
            containerRegistry.RegisterForNavigation<Views.LichCongTac.DuyetLich.DanhSachSachDuyetLichView, ViewModels.LichCongTac.DuyetLich.DanhSachSachDuyetLichViewModel>();
            containerRegistry.RegisterForNavigation<Views.LichCongTac.DuyetLich.ThemSua_LichView, ViewModels.LichCongTac.DuyetLich.ThemSua_LichViewModel>();
            containerRegistry.RegisterForNavigation<Views.LichCongTac.DuyetLich.Show_ThanhPhanThamDuView, ViewModels.LichCongTac.DuyetLich.Show_ThanhPhanThamDuViewModel>();
            containerRegistry.RegisterForNavigation<Views.LichCongTac.DuyetLich.DoiLichView, ViewModels.LichCongTac.DuyetLich.DoiLichViewModel>();
            containerRegistry.RegisterForNavigation<Views.LichCongTac.DangKyLichCaNhanView, ViewModels.LichCongTac.DangKyLichCaNhanViewModel>();
            containerRegistry.RegisterForNavigation<Chat_SearchDonVi_ChucVuView, Chat_SearchDonVi_ChucVuViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachVanBan.DanhSachVanBanView, ViewModels.Dashboard.DanhSachVanBan.DanhSachVanBanViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachVanBan.ChiTietVanBanView, ViewModels.Dashboard.DanhSachVanBan.ChiTietVanBanViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachVanBan.nhapNoiDungXuLyView, ViewModels.Dashboard.DanhSachVanBan.nhapNoiDungXuLyViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachVanBan.XuLyVanBanView, ViewModels.Dashboard.DanhSachVanBan.XuLyVanBanViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachButPhe.ButPheVanBanView, ViewModels.Dashboard.DanhSachButPhe.ButPheVanBanViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachButPhe.DanhSachNguoiDungView, ViewModels.Dashboard.DanhSachButPhe.DanhSachNguoiDungViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Modal.CalendarMutiDateView, CyviRo.ViewModels.Modal.CalendarMutiDateViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.MenuLeft.BaoCaoThongKe.ThongKeBaoCaoHomeView, CyviRo.ViewModels.MenuLeft.BaoCaoThongKe.ThongKeBaoCaoHomeViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Modal.WebView_ThongKeView, CyviRo.ViewModels.Modal.WebView_ThongKeViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.LichCongTac.CongViecTrongDiemView, CyviRo.ViewModels.LichCongTac.CongViecTrongDiemViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Model.Modal_ThemNhacViecView, CyviRo.ViewModels.Modal.Modal_ThemNhacViecViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachChiDao.ThongKeChiDaoListView, ViewModels.Dashboard.DanhSachChiDao.ThongKeChiDaoListViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachChiDao.ChiTietVanBan_ChiDaoView, ViewModels.Dashboard.DanhSachChiDao.ChiTietVanBan_ChiDaoViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachChiDao.Menu_DanhSachChiDaoView, ViewModels.Dashboard.DanhSachChiDao.Menu_DanhSachChiDaoViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachChiDao.ThemMoiChiDaoView, ViewModels.Dashboard.DanhSachChiDao.ThemMoiChiDaoViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachChiDao.Menu_SuaChiDaoView, ViewModels.Dashboard.DanhSachChiDao.Menu_SuaChiDaoViewModel>();
            containerRegistry.RegisterForNavigation<Views.Model.CanvesButPheView, ViewModels.Modal.CanvesButPheViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachButPhe.DanhSachButPheView, ViewModels.Dashboard.DanhSachButPhe.DanhSachButPheViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachButPhe.DanhSachVanBanButPheView, ViewModels.Dashboard.DanhSachButPhe.DanhSachVanBanButPheViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachChiDao.ThongKeChiDaoListDonViView, ViewModels.Dashboard.DanhSachChiDao.ThongKeChiDaoListDonViViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.DanhSachChiDao.ThongKeChiDaoList_ByDonViView, ViewModels.Dashboard.DanhSachChiDao.ThongKeChiDaoList_ByDonViViewModel>();
            containerRegistry.RegisterForNavigation<Views.Model.Model_CTNhacViecView, ViewModels.Modal.Model_CTNhacViecViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.HoSo.TK_DanhSachHoSoCXLView, ViewModels.Dashboard.HoSo.TK_DanhSachHoSoCXLViewModel>();
            containerRegistry.RegisterForNavigation<Views.Dashboard.HoSo.ThongKeHoSoListTheoPhongBanView, ViewModels.Dashboard.HoSo.ThongKeHoSoListTheoPhongBanViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatDanhSachNguoiDungView, CyviRo.ViewModels.Chats.ChatDanhSachNguoiDungViewModel>();
            // The class names ChatingPrivatedView, ChatNhomCaNhan and ChatCongViecView also appear
            // as strings in goPageChat and in the message handler's page check, so renaming one of
            // these classes changes how messages and notifications are routed.
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatingPrivatedView, CyviRo.ViewModels.Chats.ChatingPrivatedViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.Modal.ChatModalImageView, CyviRo.ViewModels.Chats.Modal.ChatModalImageViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.Modal.ChatSharedImageView, CyviRo.ViewModels.Chats.Modal.ChatSharedImageViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.Modal.Chat_ShareText_Image, CyviRo.ViewModels.Chats.Modal.Chat_ShareText_ImageViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Model.Modal_ViewMedia, CyviRo.ViewModels.Modal.Modal_ViewMediaViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatDanhSachNhomView, CyviRo.ViewModels.Chats.ChatDanhSachNhomViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatTaoNhomView, CyviRo.ViewModels.Chats.ChatTaoNhomViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatNhomCaNhan, CyviRo.ViewModels.Chats.ChatNhomCaNhanViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatUserInGroupView, CyviRo.ViewModels.Chats.ChatUserInGroupViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatSuaNhomView, CyviRo.ViewModels.Chats.ChatSuaNhomViewModel>();
            containerRegistry.RegisterForNavigation<CyviRo.Views.Chats.ChatCongViecView, CyviRo.ViewModels.Chats.ChatCongViecViewModel>();
        }

        /// <summary>
        /// Declared async void because the override cannot return a Task; the connectivity handler
        /// is only attached after the first navigation has finished.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Loads the App.xaml resources first, so the colour keys set below add to them or
            // replace entries with the same key.
            InitializeComponent();
            // Registers the component license at startup, after the XAML resources and before any
            // page is created by the navigation below.
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            // These shared statics are in place before navigation, so pages and handlers that read
            // App._appSetting or App._common find them set.
            _appSetting = new AppSettings();
            _connectAPI = new ConnectServices();
            _dependency = new Dependency();
            _common = new Common();
            _historySQLite = new HistorySQLite();

            // ICrossLocalNotifications is not registered in RegisterTypes, so it must be supplied
            // by the platform initializer; Unity throws when asked to resolve an interface that
            // has no registration.
            crossLocalNotifications = Container.Resolve<ICrossLocalNotifications>();

            // Colour resources are stored by key, so XAML that refers to these keys gets the
            // values assigned here.
            Current.Resources["ColorBlue"] = Color.FromHex("#1976D2");
            Current.Resources["ColorWhite"] = Color.FromRgba(255, 255, 255, 255);
            Current.Resources["ColorOrange"] = Color.FromHex("#FA8231");
            Current.Resources["ColorBlueBackground"] = Color.FromHex("#009CF2");
            Current.Resources["ColorGreyBackground"] = Color.FromHex("#9E9E9E");
            Current.Resources["ColorGreyBorder"] = Color.FromHex("#BFBFBF");
            Current.Resources["ColorGreyText"] = Color.FromHex("#727472");
            Current.Resources["ColorHanXuLy_ThongKe"] = Color.Red;
            Current.Resources["ColorNgayNhan_ThongKe"] = Color.FromHex("#2196F3");
            Current.Resources["ColorTitle_ThongKe"] = Color.FromHex("#0288D1");
            Current.Resources["ColorTitleThongKeMain"] = Color.FromHex("#7E57C2");
            Current.Resources["ColorTongCongBackground"] = Color.FromHex("#32C0DE");
            // The alpha channel is 15 out of 255, so this white is nearly transparent;
            // LoginPageWhiteTrans below uses 180, which is far more opaque.
            Current.Resources["ColorTransparentWhite"] = Color.FromRgba(255, 255, 255, 15);
            Current.Resources["LoginPageWhiteTrans"] = Color.FromRgba(255, 255, 255, 180);

            // Android-only setting: the window resizes when the soft keyboard opens, so the page
            // layout shrinks instead of being covered.
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

            // The first page is picked in order: logged in opens the main shell, where the
            // master-detail page hosts a navigation page around the tabbed page; otherwise the
            // remember flag opens LoginWithRememberView; otherwise LoginView. For example IsLogin
            // false and IsRemember true gives LoginWithRememberView.
            if (_appSetting.IsLogin)
                await NavigationService.NavigateAsync("MasterDetailPage_MainView/NavigationPage/MainTabbedPageView");
            else if (!_appSetting.IsLogin && _appSetting.IsRemember)
                await NavigationService.NavigateAsync("LoginWithRememberView");
            else
                await NavigationService.NavigateAsync("LoginView");

            // The subscription is a lambda on a static event and is never removed, so it stays
            // active for the life of the process.
            Connectivity.ConnectivityChanged += (sender, args) =>
            {
                // The enum has five values; Local is not handled, so it falls to the default case
                // and shows no toast.
                switch (args.NetworkAccess)
                {
                    case NetworkAccess.Internet:
                        // When full internet comes back, a toast is shown and, for a logged-in
                        // user, all messages are fetched again for the current user and unit.
                        _common.Toast("Đã kết nối", 5000, 1, "", "");
                        if (_appSetting.IsLogin)
                            _connectAPI.GetAllMessage(_appSetting.UserID, _appSetting.DonViID);
                        break;
                    // ConstrainedInternet means limited access, so only a warning toast is shown
                    // and nothing is fetched.
                    case NetworkAccess.ConstrainedInternet:

                        _common.Toast("Kết nối không ổn định", 5000, 1, "style", "background");
                        break;
                    case NetworkAccess.None:

                        _common.Toast("Không tìm thấy kết nối", 5000, 1, "style", "background");
                        break;
                    // Unknown is handled the same way as None.
                    case NetworkAccess.Unknown:

                        _common.Toast("Không tìm thấy kết nối", 5000, 1, "style", "background");
                        break;
                    default:
                        break;
                }
            };
        }

        /// <summary>
        /// Runs at every app start; the handlers below are attached only on the first pass.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // IsFirstLoad is static, so it still holds true if a later App instance reaches
            // OnStart, and the three event subscriptions are not added twice.
            if (!IsFirstLoad)
            {
                // The sender carries the notification data; a sender that is not an
                // IDictionary<string, string> becomes null, and OpenNoifi then does nothing.
                OnNotifyOpened += (object s, EventArgs e) =>
                {
                    IDictionary<string, string> i = s as IDictionary<string, string>;

                    OpenNoifi(i);

                };

                // Runs when a Firebase notification is tapped; the payload is turned into strings
                // and sent through OpenNoifi.
                CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
                {
                    // Payloads without a "text" entry are ignored.
                    if (!p.Data.ContainsKey("text")) return;
                    // A fresh AppSettings is built here, and OpenNoifi reads IsLogin and
                    // IsRemember from it.
                    _appSetting = new AppSettings();
                    try
                    {
                        flg_LoadMessage = false;
                        // p.Data holds object values, so each one is turned into a string, with
                        // null becoming "". For example a groupId value of 12 becomes "12".
                        Dictionary<string, string> data = new Dictionary<string, string>();
                        foreach (var dt in p.Data)
                        {
                            data.Add(dt.Key, dt.Value == null ? "" : dt.Value.ToString());
                        }
                        OpenNoifi(data);
                    }
                    catch (Exception ex)
                    {
                        // Any failure while copying or routing is only logged, and the tap opens
                        // nothing.
                        Console.WriteLine("Click Notifi Error:" + ex.ToString());
                    }

                };
                // Handles a message that arrives while the app is open. The async lambda runs as
                // async void, so its own try/catch is the only thing that stops errors from
                // escaping.
                OnReceiverMessage += async (data,e) =>
                {
                    IDictionary<string, string> valueItem = data as IDictionary<string, string>;
                    try
                    {
                        // A missing or empty "key" means a chat message; a non-empty key means a
                        // work notification, handled in the else branch below.
                        if (!valueItem.ContainsKey("key") || string.IsNullOrEmpty(valueItem["key"]))
                        {
                            // Takes the full type name of the visible page and keeps the part
                            // after the last dot, e.g. "CyviRo.Views.Chats.ChatNhomCaNhan" becomes
                            // "ChatNhomCaNhan"; a name with no dot stays whole, because
                            // LastIndexOf gives -1 and the substring starts at 0.
                            var cur = Prism.Common.PageUtilities.GetCurrentPage(App.Current.MainPage).ToString();
                            string pageName = cur.Substring(cur.LastIndexOf(".") + 1);
                            objdata item = new objdata();
                            // These keys are required; a missing one throws KeyNotFoundException,
                            // which the catch below logs, and the message is dropped.
                            item.imgFlag = valueItem["imgFlag"];
                            item.userID = valueItem["userID"];
                            item.avatar = valueItem["avatar"];
                            item.fullName = valueItem["fullName"];
                            item.groupId = valueItem["groupId"];
                            item.groupCode = valueItem["groupCode"];
                            // groupName is optional and stays unset when absent.
                            if (valueItem.ContainsKey("groupName"))
                                item.groupName = valueItem["groupName"];
                            item.receiver_sender = "receiver";

                            item.flagGroup = valueItem["flagGroup"];
                            item.messageId = valueItem["messageId"];
                            // imgFlag "0" means a text message; any other flag replaces the text
                            // with the title that GetTitleByImgFlag returns for that flag.
                            if (valueItem["imgFlag"] == "0")
                            {
                                // A reply holds parts separated by '☹', and only the last part is
                                // kept for the history row, e.g. "question☹answer" becomes
                                // "answer".
                                if (valueItem.ContainsKey("isReplay") && valueItem["isReplay"]=="1")
                                {
                                    item.text = valueItem["text"].Split('☹').Last();
                                }
                                else
                                {
                                    item.text = valueItem["text"];
                                }
                            }
                            else
                            {
                                item.text = _common.GetTitleByImgFlag(valueItem["imgFlag"]);
                            }
                            // Builds the chat history row for this group from the parsed message.
                            LichSuModel item_receiver = new LichSuModel();
                            // long.Parse and int.Parse throw on empty or non-numeric values; the
                            // catch below logs the error and nothing is saved.
                            item_receiver.groupId = long.Parse(item.groupId);
                            // groupCode "6" is a personal chat (see goPageChat), so it uses the
                            // sender's avatar; every other code gets a group icon from
                            // GetIconGroup.
                            if (item.groupCode != "6")
                            {
                                item_receiver.Avatar = _common.GetIconGroup(item.groupCode, item_receiver.groupId);
                            }
                            else
                            {
                                item_receiver.Avatar = item.avatar;
                            }
                            // Stored as local time in the current culture's default string format.
                            item_receiver.createDate = DateTime.Now.ToString();
                            item_receiver.FullName = item.fullName;
                            item_receiver.groupCode = item.groupCode;
                            item_receiver.groupName = item.groupName;
                            item_receiver.message = item.text;
                            item_receiver.senderid = long.Parse(item.userID);
                            item_receiver.imgFlag = int.Parse(item.imgFlag);
                            item_receiver.FlagIDGroup = long.Parse(item.flagGroup);
                            item_receiver.messageid = long.Parse(item.messageId);
                            item_receiver.NotExist = 1;

                            // Looks up the stored history row by groupId to decide between
                            // updating it and inserting a new one.
                            var items = await _historySQLite.GetItemAsync(long.Parse(item.groupId));

                            if (items != null)
                            {
                                // An existing row keeps its unread count plus one, e.g. a stored 3
                                // is saved as 4.
                                int unReadCount = items.unReadCount;
                                item_receiver.unReadCount = unReadCount + 1;
                                await _historySQLite.UpdateField(item_receiver);
                            }
                            else
                            {
                                // A new group row is saved with one more than the new model's
                                // starting count, which is 1 if that count starts at zero.
                                item_receiver.unReadCount = item_receiver.unReadCount + 1;
                                await _historySQLite.SaveOneItemAsync(item_receiver);
                            }

                            // When the matching chat page is open, the raw text and avatar are
                            // restored (the full reply string, or the raw text of an image
                            // message) and sent under the message name that page's type uses.
                            if (pageName == "ChatingPrivatedView")
                            {
                                item.text = valueItem["text"];
                                item.avatar = valueItem["avatar"];
                                MessagingCenter.Send<objdata>(item, "sendMessage");
                            }
                            else if (pageName == "ChatNhomCaNhan")
                            {
                                item.text = valueItem["text"];
                                item.avatar = valueItem["avatar"];
                                MessagingCenter.Send<objdata>(item, "sendMessage_Room");
                            }
                            else if (pageName == "ChatCongViecView")
                            {
                                item.text = valueItem["text"];
                                item.avatar = valueItem["avatar"];
                                MessagingCenter.Send<objdata>(item, "sendMessage_CV");
                            }
                            else
                            {
                                // On any other page the unread count is broadcast; the history
                                // list page gets the message itself, and every other page shows a
                                // snackbar whose tap opens the chat through goPageChat.
                                MessagingCenter.Send<string>("countReadMessage", "countReadMessage");
                                if (pageName != "ChatLichSuView")
                                {
                                    crossLocalNotifications.LocalNotifyManager.PushSnackbar(item.fullName,
                                     item.text, item.avatar, async (re) =>
                                     {
                                         if (re?.Action == NotificationAction.Clicked)
                                         {
                                             await goPageChat(valueItem);
                                         }
                                     }, null);
                                }
                                else
                                    MessagingCenter.Send<objdata>(item, "sendMessage_History");
                            }
                        }
                        else
                        {
                            // Work notification: only a non-empty key shows the snackbar, and its
                            // tap callback is empty, so tapping it opens nothing.
                            string key = "";
                            if (valueItem.ContainsKey("key"))
                                key = valueItem["key"];

                            if (!string.IsNullOrEmpty(key))
                            {
                                crossLocalNotifications.LocalNotifyManager.PushSnackbar("Thông báo công việc",
                                     valueItem["text"], "", async (re) =>
                                     {

                                     }, null);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from parsing, the database or messaging are only logged, and the
                        // message is dropped.
                        Console.WriteLine("error pub: " + ex.ToString());
                    }

                };
                // Set only after all three subscriptions are in place.
                IsFirstLoad = true;
            }
        }

        /// <summary>
        /// Routes a tapped notification. When logged in: a present but empty "key" opens the chat,
        /// a non-empty key does nothing, and with no key a "DownloadFile" entry opens a document,
        /// otherwise the chat opens. When logged out, a login page opens instead. Null input does
        /// nothing.
        /// </summary>
        public async void OpenNoifi(IDictionary<string, string> p)
        {
            if (p != null)
            {
                if (_appSetting.IsLogin)
                {
                    // A key that is present but non-empty marks a work notification, and nothing
                    // opens for it.
                    if (p.ContainsKey("key"))
                    {
                        if(string.IsNullOrEmpty(p["key"]?.ToString()))
                        {
                            goPageChat(p);
                        }
                    }                    
                    else
                    {
                        if (p.ContainsKey("DownloadFile"))
                        {
                            // The null-conditional call means nothing opens when DocumentViewer
                            // returns null.
                            _dependency.DocumentViewer()?.ShowDocumentFile(p["DownloadFile"]);
                        }
                        else
                            goPageChat(p);
                    }
                }
                else if (!_appSetting.IsLogin && _appSetting.IsRemember)
                    await NavigationService.NavigateAsync(new Uri("/LoginWithRememberView", UriKind.Relative));
                else
                    await NavigationService.NavigateAsync(new Uri("/LoginView", UriKind.Relative));
            }
        }
        /// <summary>
        /// điều hướng đến trang chat
        /// </summary>
        public async Task goPageChat(IDictionary<string, string> p)
        {
            // The rest of the method runs after a short asynchronous delay, so callers that do not
            // await it return first.
            await Task.Delay(5);
            try
            {
                NavigationParameters param = new NavigationParameters();
                LichSuModel lichSu = new LichSuModel();
                // groupCode, flagGroup and groupId are required; a missing key or a non-numeric id
                // below throws and ends in the catch at the end, with no navigation.
                string groupCode = p["groupCode"];
                string flagGroup = p["flagGroup"];
                string groupId = p["groupId"];

                if (p.ContainsKey("groupName"))
                    lichSu.groupName = p["groupName"];

                // Code "6" opens the private chat with the user data under "infoUser"; code "2"
                // and every other code open a group page with the data under "infoGroup".
                if (groupCode == "6") //chat cá nhân
                {
                    // userID is optional here, so senderid stays unset when it is missing, while
                    // avatar and fullName below are required.
                    if (p.ContainsKey("userID"))
                        lichSu.senderid = Convert.ToInt64(p["userID"]);
                    if (p.ContainsKey("groupName"))
                        lichSu.groupName = p["groupName"];

                    lichSu.Avatar = p["avatar"];
                    lichSu.FullName = p["fullName"];
                    lichSu.groupId = Convert.ToInt64(groupId);
                    param.Add("infoUser", lichSu);

                    // Navigation is sent to the UI thread, because after the Task.Delay
                    // continuation this method may not be running on it. Exceptions thrown inside
                    // this lambda are not caught by the surrounding try.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The absolute URI rebuilds the shell, selects the ChatLichSuView tab and
                        // pushes the chat page onto it with param, so the back stack is the chat
                        // list.
                        await NavigationService.NavigateAsync(new Uri("/MasterDetailPage_MainView/" +
                            "NavigationPage/MainTabbedPageView?selectedTab=ChatLichSuView/ChatingPrivatedView",
                            UriKind.Relative), param);
                    });
                }
                else if (groupCode == "2") //chat nhóm dev
                {
                    lichSu.groupCode = groupCode;
                    // The group name is used as the title; it stays null when the payload had no
                    // groupName.
                    lichSu.FullName = lichSu.groupName;
                    lichSu.groupId = Convert.ToInt64(groupId);
                    lichSu.FlagIDGroup = Convert.ToInt64(flagGroup);
                    param.Add("infoGroup", lichSu);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationService.NavigateAsync(new Uri("/MasterDetailPage_MainView/" +
                            "NavigationPage/MainTabbedPageView?selectedTab=ChatLichSuView/ChatNhomCaNhan",
                            UriKind.Relative), param);
                    });
                }
                else//chat nhóm công việc and nhóm phòng ban
                {
                    // Any code other than "6" or "2" lands here, e.g. "3", and the title comes
                    // from GetNameGroupCongViec for that code.
                    lichSu.FullName = _common.GetNameGroupCongViec(groupCode);
                    lichSu.groupCode = groupCode;
                    lichSu.groupId = Convert.ToInt64(groupId);
                    lichSu.FlagIDGroup = Convert.ToInt64(flagGroup);
                    param.Add("infoGroup", lichSu);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationService.NavigateAsync(new Uri("/MasterDetailPage_MainView/" +
                            "NavigationPage/MainTabbedPageView?selectedTab=ChatLichSuView/ChatCongViecView",
                            UriKind.Relative), param);
                    });
                }
            }
            catch (Exception)
            {
                // Breaks into an attached debugger; the notification then opens nothing.
                Debugger.Break();
            }
        }
    }
}
