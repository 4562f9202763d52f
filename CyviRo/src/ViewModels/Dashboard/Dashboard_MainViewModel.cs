/*
 * Builds the dashboard's summary figures and personal reminders, and turns taps on its cards into
 * navigation to detail lists. DongBo pulls every statistics block from App._connectAPI into
 * bindable properties, trimming each row list to rows that still have unfinished work.
 * NhacViecOnService copies server reminders into a per-user device calendar and reloads both the
 * device events and the server task list. The constructor runs KhaiBao first, so every model the
 * later loads and commands write into already exists. The commands share the IsBusy flag, so a
 * second tap while one is running is ignored.
 */
using Newtonsoft.Json;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Models;
using CyviRo.Models.DashBoard.HoSo;
using CyviRo.Models.DashBoard.NhacViec;
using CyviRo.Models.DashBoard.ThongKe_DB;
using CyviRo.Models.LichCongTac;
using CyviRo.Models.Setting;
using SQLite;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Dashboard
{
    /// <summary>
    /// Dashboard view model whose statistics are filled from the server and whose summary lists are
    /// handed to the base class through the overridden Home properties.
    /// </summary>
    public class Dashboard_MainViewModel : DashboardViewModel
    {
        private ICommon _common;
        private readonly IAppSettings _appSetting;
        /// <summary>
        /// Holds one expand/collapse flag per dashboard card; created in KhaiBao and flipped by
        /// XemThem_Command.
        /// </summary>
        private CheckXemThem_ThuGonModel _checkXemThem_ThuGon;
        private ThongKeChiDaoTongModel _thongKeChiDaoTongModel;
        private ThongKeChiDaoTongModel _thongKeChiDaoPhongXL_Model;
        private ThongKeChiDaoTongModel _ThongKeChiDaoCuaToi;
        private VanBanDen_Model _VanBanDen;
        private ThongKeVanBanDi _VanBandi;
        private System.Collections.Generic.List<ThongKeVanBanDi> _VanBandi_danhSach;
        public CheckXemThem_ThuGonModel checkXemThem_ThuGon { get { return _checkXemThem_ThuGon; } set { SetProperty(ref _checkXemThem_ThuGon, value); } }
        public ThongKeChiDaoTongModel thongKeChiDaoTongModel { get { return _thongKeChiDaoTongModel; } set { SetProperty(ref _thongKeChiDaoTongModel, value); } }
        public ThongKeChiDaoTongModel thongKeChiDaoPhongXL_Model { get { return _thongKeChiDaoPhongXL_Model; } set { SetProperty(ref _thongKeChiDaoPhongXL_Model, value); } }
        public ThongKeChiDaoTongModel ThongKeChiDaoCuaToi { get { return _ThongKeChiDaoCuaToi; } set { SetProperty(ref _ThongKeChiDaoCuaToi, value); } }
        public VanBanDen_Model ThongKeVanBanDen { get { return _VanBanDen; } set { SetProperty(ref _VanBanDen, value); } }
        public ThongKeVanBanDi ThongKeVanBanDi { get { return _VanBandi; } set { SetProperty(ref _VanBandi, value); } }
        public System.Collections.Generic.List<ThongKeVanBanDi> ThongKeVanBanDi_DanhSach { get { return _VanBandi_danhSach; } set { SetProperty(ref _VanBandi_danhSach, value); } }
        /// <summary>
        /// These overrides expose the loaded row lists to the base class; the null-conditional
        /// reads give null until DongBo has stored a model.
        /// </summary>
        public override System.Collections.IEnumerable LstVBDenHome => ThongKeVanBanDen?.lstDonVi;
        public override System.Collections.IEnumerable LstVBDiHome => ThongKeVanBanDi_DanhSach;
        public override System.Collections.IEnumerable lstCongViecPhoiHopHome => thongKeChiDaoPhongXL_Model?.DanhSachXuLy;
        public override System.Collections.IEnumerable lstCongViecChinhHome => ThongKeChiDaoCuaToi?.DanhSachXuLy;
        public override System.Collections.IEnumerable ListCongViecNhacHome => DanhSachNhacViec;
        /// <summary>
        /// Full manual refresh: statistics first, then reminders, then the pending-work counters,
        /// with the loading overlay shown for the whole sequence.
        /// </summary>
        public Command GoDongBo
        {
            get
            {
                return new Command(async () =>
                {
                    // IsBusy is shared by every command here, so a refresh cannot start while
                    // another command is running, and vice versa.
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;

                    // Without a connection the refresh stops before the loading overlay is shown,
                    // and IsBusy is cleared so a later tap can retry.
                    if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        _common.Toast("Không có đường truyền mạng.", 5000, 3, "style", "background");
                        IsBusy = false;
                        return;
                    }

                    _common.ShowLoading("Đang xử lý");
                    // DongBo and NhacViecOnService are awaited in turn, so the completion toast
                    // appears only after both have finished. Their own catch blocks swallow
                    // errors, so the toast appears even when a load failed.
                    await DongBo();
                    await NhacViecOnService();
                    GetCongViecChuaXL();
                    _common.HideLoading();
                    _common.Toast("Đã đồng bộ dữ liệu.", 3000, 3, "", "");
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// The string parameter names the flag to flip. For example, "isISO" turns a true isISO
        /// into false. Any other string flips nothing and only sets and clears IsBusy.
        /// </summary>
        public Command XemThem_Command { get { return new Command<string>((value) => { if (IsBusy) { return; } IsBusy = true; switch (value) { case "isTheoChiDao": checkXemThem_ThuGon.isTheoChiDao = !checkXemThem_ThuGon.isTheoChiDao; break; case "isTheoChiDaoPhong": checkXemThem_ThuGon.isTheoChiDaoPhong = !checkXemThem_ThuGon.isTheoChiDaoPhong; break; case "isTheoChiDaoCuaToi": checkXemThem_ThuGon.isTheoChiDaoCuaToi = !checkXemThem_ThuGon.isTheoChiDaoCuaToi; break; case "isISO": checkXemThem_ThuGon.isISO = !checkXemThem_ThuGon.isISO; break; case "isVanBanDen": checkXemThem_ThuGon.isVanBanDen = !checkXemThem_ThuGon.isVanBanDen; break; case "isVanBanDi": checkXemThem_ThuGon.isVanBanDi = !checkXemThem_ThuGon.isVanBanDi; break; }; IsBusy = false; }); } }
        /// <summary>
        /// Opens the per-unit directive statistics for the whole unit. The user is "0", the unit is
        /// the current DonViID, the book is "0" and the statistic code is "P".
        /// </summary>
        public Command goThongKeChiDao_Nguon
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    GoSend_ThongkeChiDaoListDonViView("0", App._appSetting.DonViID.ToString(), "0", null, false, "P");
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Same target as goThongKeChiDao_Nguon, but narrowed to the tapped row's BoSoID, with
        /// statistic code "N_".
        /// </summary>
        public Command goThongKeChiDao_Nguon_DanhSach
        {
            get
            {
                return new Command<VANBANDEN_ThongKe_App_Model>(async (VANBANDEN_ThongKe_App_Model value) =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    // value is the tapped row, so BoSoID must be readable from the bound item.
                    GoSend_ThongkeChiDaoListDonViView("0", App._appSetting.DonViID.ToString(), value.BoSoID.ToString(), null, false, "N_");
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Department-level view. It passes the user's PhongBanID, capDoThongKe true, the PhanQuyen
        /// role and "True" for isPhongXuLy_CapDoPhong.
        /// </summary>
        public Command goThongKeChiDao_Phong
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    GoSend_ThongkeChiDaoListDonViView("0", App._appSetting.PhongBanID, null, null, true, "P_", App._appSetting.PhanQuyen, "True");
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Personal view. The current UserID is passed as the user and the unit is "0", with
        /// statistic code "T_".
        /// </summary>
        public Command goThongKeChiDao_CuaToi
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    GoSend_ThongkeChiDaoListDonViView(App._appSetting.UserID.ToString(), "0", null, null, false, "T_");
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Packs its arguments into NavigationParameters under keys spelled exactly as given, then
        /// navigates with a leading "/". In Prism that is absolute navigation, which replaces the
        /// navigation stack.
        /// </summary>
        public async void GoSend_ThongkeChiDaoListDonViView(string userID, string donViID, string boSoID, string loaiChiDao, bool capDoThongKe, string loaiThongKe, string quyen = null, string isPhongXuLy_CapDoPhong = null)
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("userID", userID);
            param.Add("donViID", donViID);
            param.Add("boSoID", boSoID);
            param.Add("loaiChiDao", loaiChiDao);
            param.Add("capDoThongKe", capDoThongKe);
            param.Add("loaiThongKe", loaiThongKe);
            param.Add("quyen", quyen);
            param.Add("isPhongXuLy_CapDoPhong", isPhongXuLy_CapDoPhong);
            await NavigationService.NavigateAsync("/ThongKeChiDaoListDonViView", param);
        }
        /// <summary>
        /// Opens the per-user directive list for the tapped department row with user "0" and code
        /// "P". Under the "SO" role no handler ID is passed; under any other role the row's XuLyID
        /// narrows the list.
        /// </summary>
        public Command goThongKeChiDao_LstUser { get { return new Command<VANBANDEN_ThongKe_App_Model>(async (value) => { if (IsBusy) { return; } IsBusy = true; GoSend_ThongKeChiDaoList_ByDonViView("0", value.PhongBanID.ToString(), "0", "", App.Key_QH_CH_KH, "P", App._appSetting.PhanQuyen == "SO" ? null : value.XuLyID.ToString()); IsBusy = false; }); } }
        /// <summary>
        /// Same as goThongKeChiDao_LstUser, but scoped to the signed-in user with code "T".
        /// </summary>
        public Command goThongKeChiDao_LstUser_CuaToi { get { return new Command<VANBANDEN_ThongKe_App_Model>(async (value) => { if (IsBusy) { return; } IsBusy = true; GoSend_ThongKeChiDaoList_ByDonViView(_appSetting.UserID.ToString(), value.PhongBanID.ToString(), "0", "", App.Key_QH_CH_KH, "T", App._appSetting.PhanQuyen == "SO" ? null : value.XuLyID.ToString()); IsBusy = false; }); } }
        /// <summary>
        /// Parameter keys keep their leading underscores, so the target view must read "_userID",
        /// "_donViID" and so on.
        /// </summary>
        public async void GoSend_ThongKeChiDaoList_ByDonViView(string _userID, string _donViID, string _boSoID, string _loaiChiDao, string _tinhTrang, string _loaiThongKe, string _nguoiXuLyID = null)
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("_userID", _userID);
            param.Add("_donViID", _donViID);
            param.Add("_boSoID", _boSoID);
            param.Add("_loaiChiDao", _loaiChiDao);
            param.Add("_tinhTrang", _tinhTrang);
            param.Add("_loaiThongKe", _loaiThongKe);
            param.Add("_nguoiXuLyID", _nguoiXuLyID);
            await NavigationService.NavigateAsync("/ThongKeChiDaoList_ByDonViView", param);
        }
        /// <summary>
        /// Under the "SO" role it opens the unprocessed-file list for all departments, with
        /// PhongBanID "0". Otherwise it opens the per-department list with type "ND" plus
        /// Key_QH_CH_KH; for example, "CH" gives "NDCH". When the key is "Tong" nothing is opened.
        /// </summary>
        public Command goCongViecList_hoSoChuaXuLy { get { return new Command<ThongKeHoSoModel>(async (obj) => { if (IsBusy) { return; } IsBusy = true; var param = new NavigationParameters(); if (App._appSetting.PhanQuyen == "SO") { param.Add("Method", "HoSo_So"); param.Add("PhongBanID", "0"); await NavigationService.NavigateAsync("/TK_DanhSachHoSoCXLView", param); } else { if (App.Key_QH_CH_KH != "Tong") { param.Add("user_PortalID", obj.User_PortalID); param.Add("type", "ND" + App.Key_QH_CH_KH); param.Add("phongBanID", null); await NavigationService.NavigateAsync("/ThongKeHoSoListTheoPhongBanView", param); } } IsBusy = false; }); } }
        /// <summary>
        /// Row-level version of goCongViecList_hoSoChuaXuLy. Under "SO" it uses the row's
        /// PhongBanID. Otherwise the type prefix is "PB", and there is no "Tong" check, so "Tong"
        /// yields "PBTong".
        /// </summary>
        public Command goCongViecList_hoSoChuaXuLy_lst { get { return new Command<Item_ISO_Model>(async (value) => { if (IsBusy) { return; } IsBusy = true; var param = new NavigationParameters(); if (App._appSetting.PhanQuyen == "SO") { param.Add("Method", "HoSo_So"); param.Add("PhongBanID", value.PhongBanID); await NavigationService.NavigateAsync("/TK_DanhSachHoSoCXLView", param); } else { param.Add("user_PortalID", value.User_PortalID); param.Add("type", "PB" + App.Key_QH_CH_KH); param.Add("phongBanID", null); await NavigationService.NavigateAsync("/ThongKeHoSoListTheoPhongBanView", param); } IsBusy = false; }); } }
        /// <summary>
        /// Incoming-document list with isCheckClickTong true. The "SO" role sees every department
        /// ("0"); other roles see only their own PhongBanID.
        /// </summary>
        public Command goVanBanDenList
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;

                    if (App._appSetting.PhanQuyen == "SO") { GoSend_DanhSachVanBanView("0", "0", App.Key_QH_CH_KH, "VanBanDen", true); }
                    else { GoSend_DanhSachVanBanView(App._appSetting.PhongBanID, "0", App.Key_QH_CH_KH, "VanBanDen", true); }

                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// The state "Tong" is replaced by "CH", so a row tap never passes "Tong" as the status.
        /// Under "SO" the handler is "0"; otherwise it is the row's xuLyID.
        /// </summary>
        public Command goVanBanDenList_lst { get { return new Command<LstDonVi>(async (obj) => { if (IsBusy) { return; } IsBusy = true; var state = ""; if (App.Key_QH_CH_KH == "Tong") { state = "CH"; } else { state = App.Key_QH_CH_KH; } if (App._appSetting.PhanQuyen == "SO") { GoSend_DanhSachVanBanView(obj.phongBanID, "0", state, "VanBanDen", false); } else { GoSend_DanhSachVanBanView(obj.phongBanID, obj.xuLyID, state, "VanBanDen", false); } IsBusy = false; }); } }
        /// <summary>
        /// Outgoing documents of the user's own department with status "CPH". The same status is
        /// used by goVanBanDiList_CPH, which passes "0" for every department.
        /// </summary>
        public Command goVanBanDiList { get { return new Command(async () => { if (IsBusy) { return; } IsBusy = true; GoSend_DanhSachVanBanView(App._appSetting.PhongBanID, "0", "CPH", "VanBanDi"); IsBusy = false; }); } }
        public Command goVanBanDiList_CPH { get { return new Command(async () => { if (IsBusy) { return; } IsBusy = true; GoSend_DanhSachVanBanView("0", "0", "CPH", "VanBanDi"); IsBusy = false; }); } }
        public Command goVanBanDiList_DPH { get { return new Command(async () => { if (IsBusy) { return; } IsBusy = true; GoSend_DanhSachVanBanView("0", "0", "DPH", "VanBanDi"); IsBusy = false; }); } }
        /// <summary>
        /// Under "SO" the row's XuLyID is passed as the department; other roles keep their own
        /// PhongBanID. In both cases the row's NguoiSoanID selects the drafter.
        /// </summary>
        public Command goVanBanDiList_lst_CPH { get { return new Command<ThongKeVanBanDi>(async (obj) => { if (IsBusy) { return; } IsBusy = true; GoSend_DanhSachVanBanView(App._appSetting.PhanQuyen == "SO" ? obj.XuLyID.ToString() : App._appSetting.PhongBanID, obj.NguoiSoanID.ToString(), "CPH", "VanBanDi"); IsBusy = false; }); } }
        public Command goVanBanDiList_lst_DPH { get { return new Command<ThongKeVanBanDi>(async (obj) => { if (IsBusy) { return; } IsBusy = true; GoSend_DanhSachVanBanView(App._appSetting.PhanQuyen == "SO" ? obj.XuLyID.ToString() : App._appSetting.PhongBanID, obj.NguoiSoanID.ToString(), "DPH", "VanBanDi"); IsBusy = false; }); } }
        /// <summary>
        /// isCheckClickTong defaults to false, so only the incoming-document card taps pass true.
        /// </summary>
        public async void GoSend_DanhSachVanBanView(string PhongBanID, string nguoiXuLyID, string trangThai, string LoaiVanBan, bool isCheckClickTong = false)
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("PhongBanID", PhongBanID);
            param.Add("nguoiXuLyID", nguoiXuLyID);
            param.Add("trangThai", trangThai);
            param.Add("LoaiVanBan", LoaiVanBan);
            param.Add("isCheckClickTong", isCheckClickTong);
            await NavigationService.NavigateAsync("/DanhSachVanBanView", param);
        }

        /// <summary>
        /// The string picks the list: "HS" files, "CD" directives, "VB" documents, "TM" the ButPhe
        /// list. Only "HS" sends a parameter, Method "NhacViec"; the others open their view with no
        /// parameters.
        /// </summary>
        public Command goCongViecCanXuLy
        {
            get
            {
                return new Command<string>(async (value) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;

                    switch (value)
                    {
                        case "HS":
                            var param = new NavigationParameters();
                            param.Add("Method", "NhacViec");
                            await NavigationService.NavigateAsync("/TK_DanhSachHoSoCXLView", param);
                            break;
                        case "CD":
                            await NavigationService.NavigateAsync("/ThongKeChiDaoListView");
                            break;
                        case "VB":
                            await NavigationService.NavigateAsync("/DanhSachVanBanView");
                            break;
                        case "TM":
                            await NavigationService.NavigateAsync("/DanhSachButPheView");
                            break;
                        // Any other code navigates nowhere and just releases IsBusy.
                        default:

                            break;
                    }


                    IsBusy = false;
                });
            }
        }
        #region NHAC VIEC
        private string _HeightNhacViec;
        private System.Collections.ObjectModel.ObservableCollection<NhacViecModel> _danhSachNhacViec;
        /// <summary>
        /// Created empty at construction, so the binding has a collection before the first calendar
        /// read.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CalendarEvent> _dsNhacViec_Local = new System.Collections.ObjectModel.ObservableCollection<CalendarEvent>();
        public string HeightNhacViec { get { return _HeightNhacViec; } set { SetProperty(ref _HeightNhacViec, value); } }
        public System.Collections.ObjectModel.ObservableCollection<NhacViecModel> DanhSachNhacViec { get { return _danhSachNhacViec; } set { SetProperty(ref _danhSachNhacViec, value); } }
        public System.Collections.ObjectModel.ObservableCollection<CalendarEvent> DSNhacViec_Local { get { return _dsNhacViec_Local; } set { SetProperty(ref _dsNhacViec_Local, value); } }
        public Command ThemNhacViecCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    await NavigationService.NavigateAsync("/Modal_ThemNhacViecView");
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Sends the tapped server reminder unchanged to the detail modal under the key
        /// "NhacViecObj".
        /// </summary>
        public Command XemThemCommand_NhacViec
        {
            get
            {
                return new Command<NhacViecModel>(async (obj) =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    var param = new NavigationParameters();
                    param.Add("NhacViecObj", obj);
                    await NavigationService.NavigateAsync("/Model_CTNhacViecView", param);
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// A personal reminder card (a device calendar event) opens the same detail, its time
        /// shown as the meeting reminders show theirs ("08:00 15/03").
        /// </summary>
        public Command XemThemCommand_Local
        {
            get
            {
                return new Command<CalendarEvent>(async (obj) =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    var param = new NavigationParameters();
                    // Only Name, Start and Description are copied, so the event's End and
                    // reminders are not shown in the detail view.
                    param.Add("NhacViecObj", new NhacViecModel { TieuDe = obj.Name, NgayHop = obj.Start.ToString("HH:mm dd/MM"), GioHop = obj.Start.ToString("HH:mm"), NoiDungCongViec = obj.Description });
                    await NavigationService.NavigateAsync("/Model_CTNhacViecView", param);
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Syncs reminders in two parts: the per-user device calendar, if one exists, and the
        /// server task list. Any exception in either part is caught and only written to the
        /// console.
        /// </summary>
        private async Task NhacViecOnService()
        {
            try
            {
                var CalInterface = await CrossCalendars.Current.GetCalendarsAsync();
                // The calendar is matched by exact name: "Dashboard_Q11_" plus the UserID. If none
                // exists, the device calendar step is skipped and only the server list is loaded.
                var checkca = CalInterface.Where(ca => ca.Name == "Dashboard_Q11_" + _appSetting.UserID.ToString()).FirstOrDefault();

                if (checkca != null)
                {
                    // The window runs from today's midnight to the last tick before midnight 30
                    // days later. Taking today as day 0, it covers days 0 through 29.
                    var events_lstMain = await CrossCalendars.Current.GetEventsAsync(checkca, System.DateTime.Now.Date, System.DateTime.Now.Date.AddDays(30).AddTicks(-1));

                    // This snapshot is taken before any insert and is what insertCalender_local
                    // checks for duplicates.
                    var lst_nhac_nho = await App._connectAPI.Menu_GetListNhacNho_TrongDiem(null);

                    foreach (var item in lst_nhac_nho)
                    {
                        // Reminders whose end time has already passed are not copied to the
                        // device.
                        if (item.NgayKetThuc >= System.DateTime.Now)
                        {
                            insertCalender_local(item, checkca, events_lstMain);
                        }
                    }

                    // The calendar is read again so the list also picks up events added in the
                    // loop above.
                    var events_lst = await CrossCalendars.Current.GetEventsAsync(checkca, System.DateTime.Now.Date, System.DateTime.Now.Date.AddDays(30).AddTicks(-1));
                    System.Collections.ObjectModel.ObservableCollection<CalendarEvent> DSNhacViec_Local_ = new System.Collections.ObjectModel.ObservableCollection<CalendarEvent>();

                    foreach (var _event in events_lst)
                    {
                        // Events created from server reminders carry the reminder ID in Location,
                        // so an empty Location keeps only the other events in the calendar.
                        if (string.IsNullOrEmpty(_event.Location))
                        {
                            DSNhacViec_Local_.Add(_event);
                        }
                    }

                    // The collection is replaced on the main thread because this method continues
                    // after awaits and the property is bound to the UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DSNhacViec_Local = DSNhacViec_Local_;
                    });
                }

                // Server task list; a null or empty result leaves DanhSachNhacViec as it was.
                System.Collections.Generic.List<NhacViecModel> json_obj = await App._connectAPI.listNhacViec(_appSetting.UserID, _appSetting.DonViID);

                if (json_obj != null && json_obj.Count > 0)
                {
                    System.Collections.ObjectModel.ObservableCollection<NhacViecModel> lstviec = new System.Collections.ObjectModel.ObservableCollection<NhacViecModel>();

                    foreach (var item in json_obj)
                    {
                        // The display fields are rewritten in place. For GioHop "08:00", NgayHop
                        // gets the prefix "08:00 " and TieuDe becomes "08:00", so the card shows
                        // time then day.
                        item.NgayHop = item.GioHop + " " + item.NgayHop;
                        item.TieuDe = item.GioHop;
                        lstviec.Add(item);
                    }

                    DanhSachNhacViec = new System.Collections.ObjectModel.ObservableCollection<NhacViecModel>(lstviec);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("InitIso" + ex.ToString());
            }
        }

        /// <summary>
        /// Builds a device event from a server reminder, with an alert at the start time
        /// (TimeBefore zero), and adds it only if no event in eee has the same ID in Location.
        /// </summary>
        public async void insertCalender_local(CongViecTrongDiem item, Plugin.Calendars.Abstractions.Calendar _calendar, System.Collections.Generic.IList<CalendarEvent> eee)
        {
            try
            {
                var _event = new CalendarEvent();
                var reminder = new CalendarEventReminder
                {
                    TimeBefore = TimeSpan.Zero,
                    Method = CalendarReminderMethod.Alert
                };

                _event.Start = item.NgayNhacNho;
                _event.End = item.NgayKetThuc;
                _event.Description = item.NoiDung;
                _event.Name = item.TieuDe;
                // The server ID is stored as Location, which serves both as the duplicate key and
                // as the marker that NhacViecOnService uses to filter these events out.
                _event.Location = item.ID.ToString();
                _event.Reminders = new System.Collections.Generic.List<CalendarEventReminder>();
                _event.Reminders.Add(reminder);

                // Duplicates are found only in the list passed in, so an event inserted after that
                // list was read is not seen here.
                var checkTontai = eee.Where(x => x.Location == _event.Location).FirstOrDefault();
                if (checkTontai == null)
                {
                    await CrossCalendars.Current.AddOrUpdateEventAsync(_calendar, _event);
                }
            }
            catch (System.Exception)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        #endregion

        #region CHI TIET CONG VIEC CHUA XU LY
        private CongViecChuaXuLyModel _congviecchuaxl;
        public CongViecChuaXuLyModel CongViecChuaXL { get { return _congviecchuaxl; } set { SetProperty(ref _congviecchuaxl, value); } }
        /// <summary>
        /// Loads the four pending-work counters for the current user and unit.
        /// </summary>
        public async void GetCongViecChuaXL()
        {
            try
            {
                CongViecChuaXL = await App._connectAPI.congViecChuaXuLy(_appSetting.UserID, _appSetting.DonViID);
                // A null result is replaced by all zeros so the counter bindings always have a
                // model.
                if (CongViecChuaXL == null) { CongViecChuaXL = new CongViecChuaXuLyModel { intButPhe = 0, intChiDao = 0, intHoSo = 0, intVanBan = 0 }; }
            }
            catch (System.Exception)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        #endregion

        /// <summary>
        /// Loads every statistics block in a fixed order: directive source, department, personal,
        /// incoming and outgoing. An exception anywhere stops the rest of the sequence and jumps to
        /// the catch.
        /// </summary>
        private async Task DongBo()
        {
            try
            {
                // Offline, nothing is fetched and all properties keep their previous values.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    ThongKeChiDaoTongModel json_obj = await App._connectAPI.getThongKeChiDaoNguon(_appSetting.DonViID);
                    thongKeChiDaoTongModel = json_obj;

                    if (thongKeChiDaoTongModel != null)
                    {
                        // The total is recomputed from the three buckets. For example, ConHan 3,
                        // QuaHan 1 and KhongHan 2 give Tong 6.
                        thongKeChiDaoTongModel.Tong = thongKeChiDaoTongModel.ConHan + thongKeChiDaoTongModel.QuaHan + thongKeChiDaoTongModel.KhongHan;

                        // Under "SO" the department card mirrors the unit totals and writes into
                        // the model that KhaiBao created, so KhaiBao must run before DongBo.
                        if (_appSetting.PhanQuyen == "SO")
                        {
                            thongKeChiDaoPhongXL_Model.QuaHan = thongKeChiDaoTongModel.QuaHan;
                            thongKeChiDaoPhongXL_Model.ConHan = thongKeChiDaoTongModel.ConHan;
                            thongKeChiDaoPhongXL_Model.KhongHan = thongKeChiDaoTongModel.KhongHan;
                            thongKeChiDaoPhongXL_Model.Tong = thongKeChiDaoTongModel.Tong;
                            var json_obj2 = await App._connectAPI.getThongKeChiDaoPhongXuLy_DanhSach(_appSetting.DonViID, _appSetting.PhanQuyen);

                            var DaXL_ConHan = json_obj2.DanhSachXuLy;
                            if (DaXL_ConHan?.Count > 0)
                            {
                                System.Collections.Generic.List<VANBANDEN_ThongKe_App_Model> _lstDSCD = new System.Collections.Generic.List<VANBANDEN_ThongKe_App_Model>();

                                // A row is kept if any of its three unfinished counts is above
                                // zero. (0,0,2) is kept and (0,0,0) is dropped. The nested ifs
                                // only decide this; each row is added at most once.
                                foreach (var item in DaXL_ConHan)
                                {
                                    if (item.ChuaXuLyQuaHan > 0)
                                    {
                                        _lstDSCD.Add(item);
                                    }
                                    else
                                    {
                                        if (item.ChuaXuLyConHan > 0)
                                        {
                                            _lstDSCD.Add(item);
                                        }
                                        else
                                        {
                                            if (item.ChuaXuLyKhongCoHan > 0)
                                            {
                                                _lstDSCD.Add(item);
                                            }
                                        }
                                    }
                                }
                                thongKeChiDaoPhongXL_Model.DanhSachXuLy = _lstDSCD;
                            }
                        }
                        else
                        {
                            // Other roles replace the department model with the server's own
                            // totals, then recompute Tong from them.
                            var json_obj2 = await App._connectAPI.getThongKeChiDaoPhongXuLy(_appSetting.DonViID); 
                            thongKeChiDaoPhongXL_Model = json_obj2;

                            if (thongKeChiDaoPhongXL_Model != null)
                            {
                                thongKeChiDaoPhongXL_Model.Tong = thongKeChiDaoPhongXL_Model.ConHan + thongKeChiDaoPhongXL_Model.QuaHan + thongKeChiDaoPhongXL_Model.KhongHan;
                            }


                            var json_arr = await App._connectAPI.getThongKeChiDaoPhongXuLy_DanhSach(_appSetting.DonViID, _appSetting.PhanQuyen);
                            var DaXL_ConHan = json_arr.DanhSachXuLy;
                            if (DaXL_ConHan?.Count > 0)
                            {
                                System.Collections.Generic.List<VANBANDEN_ThongKe_App_Model> _lstDSCD = new System.Collections.Generic.List<VANBANDEN_ThongKe_App_Model>();

                                foreach (var item in DaXL_ConHan)
                                {
                                    if (item.ChuaXuLyQuaHan > 0)
                                    {
                                        _lstDSCD.Add(item);
                                    }
                                    else
                                    {
                                        if (item.ChuaXuLyConHan > 0)
                                        {
                                            _lstDSCD.Add(item);
                                        }
                                        else
                                        {
                                            if (item.ChuaXuLyKhongCoHan > 0)
                                            {
                                                _lstDSCD.Add(item);
                                            }
                                        }
                                    }
                                }
                                thongKeChiDaoPhongXL_Model.DanhSachXuLy = _lstDSCD;
                            }
                        }
                    }

                    // Personal directive statistics: the total is recomputed here as well, and the
                    // row list is fetched separately.
                    var resultJSON1 = await App._connectAPI.getThongKeChiDaoCuaToi(_appSetting.DonViID, _appSetting.PhanQuyen);
                    ThongKeChiDaoCuaToi = resultJSON1;

                    if (ThongKeChiDaoCuaToi != null)
                    {
                        ThongKeChiDaoCuaToi.Tong = ThongKeChiDaoCuaToi.ConHan + ThongKeChiDaoCuaToi.QuaHan + ThongKeChiDaoCuaToi.KhongHan;
                        var resultJSON2 = await App._connectAPI.getThongKeChiDaoCuaToi_DanhSach(_appSetting.DonViID, _appSetting.PhanQuyen);
                        var DaXL_ConHan = resultJSON2?.DanhSachXuLy;

                        if (DaXL_ConHan?.Count > 0)
                        {
                            System.Collections.Generic.List<VANBANDEN_ThongKe_App_Model> _lstDSCD = new System.Collections.Generic.List<VANBANDEN_ThongKe_App_Model>();
                            foreach (var item in DaXL_ConHan)
                            {
                                if (item.ChuaXuLyQuaHan > 0)
                                {
                                    _lstDSCD.Add(item);
                                }
                                else
                                {
                                    if (item.ChuaXuLyConHan > 0)
                                    {
                                        _lstDSCD.Add(item);
                                    }
                                    else
                                    {
                                        if (item.ChuaXuLyKhongCoHan > 0)
                                        {
                                            _lstDSCD.Add(item);
                                        }
                                    }
                                }
                            }
                            ThongKeChiDaoCuaToi.DanhSachXuLy = _lstDSCD;
                        }
                        else
                        {
                            // When the separate list is empty, the rows from the first call are
                            // kept, and any row without a handler name shows its TenBoSo instead.
                            if (ThongKeChiDaoCuaToi?.DanhSachXuLy?.Count > 0)
                            {
                                foreach (var item in ThongKeChiDaoCuaToi.DanhSachXuLy)
                                {
                                    if (string.IsNullOrEmpty(item.XuLy))
                                    {
                                        item.XuLy = item.TenBoSo;
                                    }
                                }
                            }
                        }
                    }

                    // Incoming-document statistics; units with nothing unfinished are removed
                    // before the model is published.
                    var jsonvbd = await App._connectAPI.getThongKeVanBanDen(_appSetting.UserID.ToString(), _appSetting.DonViID.ToString(), _appSetting.PhongBanID);
                    VanBanDen_Model value = jsonvbd;

                    if (value != null)
                    {
                        VanBanDen_Model bbb = value;
                        if (value.lstDonVi != null && value.lstDonVi.Count() > 0)
                        {
                            // The loop walks a copy so that removing rows from lstDonVi does not
                            // break the enumeration.
                            var jsonvbd2 = value.lstDonVi.ToList();
                            foreach (var item in jsonvbd2)
                            {
                                // The counts arrive as strings. A non-numeric value makes
                                // int.Parse throw, which ends DongBo in the catch and leaves the
                                // outgoing statistics unloaded.
                                if (int.Parse(item.chuaXuLyConHan) <= 0 && int.Parse(item.chuaXuLyQuaHan) <= 0)
                                {
                                    bbb.lstDonVi.Remove(item);
                                }
                            }
                        }
                        ThongKeVanBanDen = bbb;
                    }

                    System.Collections.Generic.List<ThongKeVanBanDi> value2 = await App._connectAPI.getThongKeVanBanDi(_appSetting.PhongBanID, _appSetting.UserID.ToString(), _appSetting.DonViID.ToString());

                    // The outgoing totals are summed over every row. Rows with (2 issued, 1
                    // waiting) and (3, 0) give 5 issued and 1 waiting; the total sums the rows'
                    // TongCong, what its tap lists. With no rows, the previous totals stay.
                    if (value2?.Count >= 1)
                    {
                        ThongKeVanBanDi = new ThongKeVanBanDi();

                        foreach (var item in value2)
                        {
                            ThongKeVanBanDi.DaPhatHanh += item.DaPhatHanh;
                            ThongKeVanBanDi.ChoPhatHanh += item.ChoPhatHanh;
                            ThongKeVanBanDi.TongCong += item.TongCong;
                        }
                    }

                    // Under "SO" the summed rows also serve as the list; other roles fetch a
                    // separate list.
                    ThongKeVanBanDi_DanhSach = App._appSetting.PhanQuyen == "SO" ? value2 : await App._connectAPI.getThongKeVanBanDi_Lst(_appSetting.PhongBanID, _appSetting.UserID.ToString(), _appSetting.DonViID.ToString());
                }
            }
            catch (Exception ex)
            {
                // The overlay is hidden here because GoDongBo showed it and its own HideLoading
                // call would otherwise run only after this method returns.
                _common.HideLoading();
                System.Diagnostics.Debugger.Break();
                System.Console.WriteLine("Error Đồng bộ: " + ex.ToString());
            }
        }

        /// <summary>
        /// Message history is requested once per app run: App.IsHistory is static state shared
        /// across view model instances, and it is set to 1 after the request.
        /// </summary>
        public void GetInsertLocal()
        {
            try
            {
                if (App.IsHistory == 0)
                {
                    App._connectAPI.GetAllMessage(_appSetting.UserID, _appSetting.DonViID);
                    App.IsHistory = 1;
                }
            }
            catch (System.Exception)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        /// <summary>
        /// Sets zeroed models so the cards show 0 before any load, and creates the objects that
        /// XemThem_Command and the "SO" branch of DongBo write into.
        /// </summary>
        public async Task KhaiBao()
        {
            checkXemThem_ThuGon = new CheckXemThem_ThuGonModel();
            ThongKeVanBanDi = new ThongKeVanBanDi { ChoPhatHanh = 0, DaPhatHanh = 0, TongCong = 0 };
            ThongKeVanBanDen = new VanBanDen_Model { intConHan = 0, intQuaHan = 0, intTong = 0 };

            thongKeChiDaoTongModel = new ThongKeChiDaoTongModel { DanhSachXuLy = new System.Collections.Generic.List<VANBANDEN_ThongKe_App_Model>(), ConHan = 0, QuaHan = 0, KhongHan = 0, Tong = 0 };
            thongKeChiDaoPhongXL_Model = new ThongKeChiDaoTongModel { DanhSachXuLy = new System.Collections.Generic.List<VANBANDEN_ThongKe_App_Model>(), ConHan = 0, QuaHan = 0, KhongHan = 0, Tong = 0 };
        }
        /// <summary>
        /// The constructor blocks on KhaiBao, then starts the counter, history and statistics loads
        /// without awaiting them.
        /// </summary>
        public Dashboard_MainViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService)
        {
            _appSetting = appSettings;
            _common = common;

            // KhaiBao must finish before the loads start, because they assign into or read the
            // models it creates.
            KhaiBao().Wait();
            GetCongViecChuaXL();
            GetInsertLocal();
            DongBo();
        }

        /// <summary>
        /// Reminders are reloaded each time the page is shown, so calendar changes made elsewhere
        /// appear on return.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await NhacViecOnService();
        }
    }
}
