/*
 * Drives a form that either creates a new entry or edits an existing one, depending on whether a
 * "LichCongTacID" navigation parameter arrives. On first navigation it loads the pick lists
 * (places, presiders, LichCua types and two attendee lists) from App._connectAPI. When editing, it
 * also fills the fields and selections from the fetched detail. The two attendee commands open
 * Show_ThanhPhanThamDuView with one list, and isTrong_Ngoai records which one. When that page
 * navigates back, OnNavigatedTo rebuilds the matching display text and code string. GoSave sends
 * the fields to the edit or create API, chosen by isCheckThemMoi, and on success broadcasts
 * "reloadDanhSachDuyetLich" and goes back.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using CyviRo.Models.LichCongTac;
using CyviRo.Views;
using CyviRo.Views.LichCongTac.DuyetLich;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.LichCongTac.DuyetLich
{
    class ThemSua_LichViewModel:ViewModelBase
    {
        /// <summary>
        /// Set to true only when the page opens without "LichCongTacID"; GoSave then calls
        /// ThemMoiLichCongTac instead of SuaLichCongTac. Its default of false means edit.
        /// </summary>
        bool isCheckThemMoi;
        /// <summary>
        /// Comma-terminated Ma codes of the selected inside attendees, e.g. "3,7,". This string is
        /// the attendee argument sent on save and the source for re-ticking items when returning
        /// without a Model.
        /// </summary>
        private string _thanhphan;
        /// <summary>
        /// Same format as _thanhphan, but for the outside attendee list; sent to the API as a
        /// separate argument.
        /// </summary>
        private string _thanhphanngoai;

        /// <summary>
        /// ID string received through navigation; InitData fetches the detail with it, and it is
        /// the last argument of SuaLichCongTac.
        /// </summary>
        private string _LichID;

        private string _TPTD_TrongCoQuan;
        /// <summary>
        /// Display text of the selected inside attendees, names joined with ", " and keeping the
        /// trailing separator, e.g. "A, B, ".
        /// </summary>
        public string TPTD_TrongCoQuan
        {
            get { return _TPTD_TrongCoQuan; }
            set { SetProperty(ref _TPTD_TrongCoQuan, value); }
        }

        /// <summary>
        /// Set by the two attendee commands just before navigating. On a Back navigation, true
        /// sends the returned Model to the inside fields and false to the outside ones.
        /// </summary>
        bool isTrong_Ngoai;
        private string _TPTD_NgoaiCoQuan;
        public string TPTD_NgoaiCoQuan
        {
            get { return _TPTD_NgoaiCoQuan; }
            set { SetProperty(ref _TPTD_NgoaiCoQuan, value); }
        }

        private string _NoiDungChuanBiVV;
        public string NoiDungChuanBiVV
        {
            get { return _NoiDungChuanBiVV; }
            set { SetProperty(ref _NoiDungChuanBiVV, value); }
        }

        private string _NoiDungVV;
        public string NoiDungVV
        {
            get { return _NoiDungVV; }
            set { SetProperty(ref _NoiDungVV, value); }
        }

        private DateTime _NgayGio;
        /// <summary>
        /// Holds only the date part (midnight); GoSave adds Gio to get the full time.
        /// </summary>
        public DateTime NgayGio
        {
            get { return _NgayGio; }
            set { SetProperty(ref _NgayGio, value); }
        }
        private TimeSpan _Gio;
        public TimeSpan Gio
        {
            get { return _Gio; }
            set { SetProperty(ref _Gio, value); }
        }

        private Detail_LichCongTac _Detail_lich;
        /// <summary>
        /// Replaced with an empty instance before each fetch and then with the fetched detail.
        /// </summary>
        public Detail_LichCongTac Detail_lich
        {
            get { return _Detail_lich; }
            set { SetProperty(ref _Detail_lich, value); }
        }
        private ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> _lstThanhPhanThamDu_trong;
        /// <summary>
        /// In edit mode this list comes from the caller's navigation parameter; in create mode it
        /// comes from Get_ListThanhPhanDu("0").
        /// </summary>
        public ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> LstThanhPhanThamDu_trong
        {
            get { return _lstThanhPhanThamDu_trong; }
            set { SetProperty(ref _lstThanhPhanThamDu_trong, value); }
        }
        private ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> _lstThanhPhanThamDu_ngoai;
        public ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> LstThanhPhanThamDu_Ngoai
        {
            get { return _lstThanhPhanThamDu_ngoai; }
            set { SetProperty(ref _lstThanhPhanThamDu_ngoai, value); }
        }

        private ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> _lstDiaDiem;
        public ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> LstDiaDiem
        {
            get { return _lstDiaDiem; }
            set { SetProperty(ref _lstDiaDiem, value); }
        }

        private ThanhPhanThamDu_DiaDiem_Model _lstDiaDiem_item;
        /// <summary>
        /// Selected place, whose Ma and Ten are sent on save. In edit mode it becomes null when no
        /// place matches the stored room ID.
        /// </summary>
        public ThanhPhanThamDu_DiaDiem_Model LstDiaDiem_item
        {
            get { return _lstDiaDiem_item; }
            set { SetProperty(ref _lstDiaDiem_item, value); }
        }


        private ObservableCollection<NguoiChuTri_Model> _lstNguoiChuTri;
        public ObservableCollection<NguoiChuTri_Model> LstNguoiChuTri
        {
            get { return _lstNguoiChuTri; }
            set { SetProperty(ref _lstNguoiChuTri, value); }
        }

        private NguoiChuTri_Model _lstNguoiChuTri_item;
        /// <summary>
        /// Selected presider; HoTen and CanBoID are sent on save.
        /// </summary>
        public NguoiChuTri_Model LstNguoiChuTri_item
        {
            get { return _lstNguoiChuTri_item; }
            set { SetProperty(ref _lstNguoiChuTri_item, value); }
        }

        private ObservableCollection<LichCua_Model> _lstLichCua;
        public ObservableCollection<LichCua_Model> LstLichCua
        {
            get { return _lstLichCua; }
            set { SetProperty(ref _lstLichCua, value); }
        }
        private LichCua_Model _lstLichCua_item;
        /// <summary>
        /// Selected LichCua type; its LoaiLichID is sent on save.
        /// </summary>
        public LichCua_Model LstLichCua_item
        {
            get { return _lstLichCua_item; }
            set { SetProperty(ref _lstLichCua_item, value); }
        }

        public Command GoDanhSachThamDuTrong
        {
            get
            {
                return new Command(async () =>
                {
                    // The IsBusy guard keeps a repeated tap from pushing the attendee page twice
                    // while a navigation is pending.
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    isTrong_Ngoai = true;

                    NavigationParameters parameters = new NavigationParameters();
                    // The list goes out under "Model"; on return, OnNavigatedTo reads a "Model"
                    // parameter and applies it according to isTrong_Ngoai.
                    parameters.Add("Model", LstThanhPhanThamDu_trong);
                    await NavigationService.NavigateAsync(new Uri($"/{nameof(Show_ThanhPhanThamDuView)}", UriKind.Relative), parameters);

                    IsBusy = false;
                });
            }
        }
        public Command GoDanhSachThamDuNgoai
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    // Marks the outside list as the target of the next Back navigation.
                    isTrong_Ngoai = false;
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("Model", LstThanhPhanThamDu_Ngoai);
                    await NavigationService.NavigateAsync(new Uri($"/{nameof(Show_ThanhPhanThamDuView)}", UriKind.Relative), parameters);

                    IsBusy = false;
                });
            }
        }
        public Command GoSave
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;

                    // The loading indicator is hidden at the end both after a normal run and after
                    // a caught exception.
                    App._common.ShowLoading("");
                    try
                    {
                        if (isCheckThemMoi == false)
                        {
                            // Date plus time is formatted to minutes: a date at midnight plus a
                            // Gio of 14:05:30 gives that date with "14:05", and seconds are
                            // dropped. Each ?. yields null when no item is selected, so null is
                            // passed for those fields.
                            var result = await App._connectAPI.SuaLichCongTac(NoiDungVV,_thanhphan,
                                (NgayGio + Gio).ToString("yyyy/MM/dd HH:mm"), LstDiaDiem_item?.Ma, LstDiaDiem_item?.Ten, LstNguoiChuTri_item?.HoTen,
                                LstNguoiChuTri_item?.CanBoID.ToString(), LstLichCua_item?.LoaiLichID.ToString(), _thanhphanngoai, NoiDungChuanBiVV, _LichID);

                            // Only a positive result counts as success; zero or negative shows the
                            // failure toast and keeps the user on the form.
                            if (result > 0)
                            {
                                App._common.Toast("Lưu thành công", 1000, 1, "", "");
                                // Sent before going back so that subscribers of
                                // "reloadDanhSachDuyetLich" can refresh their list.
                                MessagingCenter.Send<string>("", "reloadDanhSachDuyetLich");

                                await NavigationService.GoBackAsync();
                            }
                            else
                            {
                                App._common.Toast("Lưu không thành công", 1000, 1, "style", "background");
                            }
                        }
                        else
                        {
                            // Same arguments as the edit call, but without _LichID.
                            var result = await App._connectAPI.ThemMoiLichCongTac(NoiDungVV, _thanhphan,
                                (NgayGio + Gio).ToString("yyyy/MM/dd HH:mm"), LstDiaDiem_item?.Ma, LstDiaDiem_item?.Ten, LstNguoiChuTri_item?.HoTen, LstNguoiChuTri_item?.CanBoID.ToString(), LstLichCua_item?.LoaiLichID.ToString(), _thanhphanngoai, NoiDungChuanBiVV);

                            if (result > 0)
                            {
                                App._common.Toast("Lưu thành công", 1000, 1, "", "");
                                MessagingCenter.Send<string>("", "reloadDanhSachDuyetLich");

                                await NavigationService.GoBackAsync();
                            }
                            else
                            {
                                App._common.Toast("Lưu không thành công", 1000, 1, "style", "background");
                            }
                        }
                    }
                    catch (Exception e) {
                        // Breaks into the debugger only when one is attached; the user then sees
                        // the same failure toast as for a non-positive result.
                        System.Diagnostics.Debugger.Break();
                        App._common.Toast("Lưu không thành công", 1000, 1, "style", "background");
                    }
                    App._common.HideLoading();

                 
                    // Cleared after every path, so the command can run again after a failure.
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Starts with empty item objects rather than null, so GoSave reads their default fields
        /// until the user or the edit loader picks a real item.
        /// </summary>
        public ThemSua_LichViewModel(INavigationService navigationService):base(navigationService)
        {
            LstLichCua_item = new LichCua_Model();
            LstDiaDiem_item = new ThanhPhanThamDu_DiaDiem_Model();
            LstNguoiChuTri_item = new NguoiChuTri_Model();
        }

        /// <summary>
        /// Handles two cases: the first arrival (New), which sets the mode and loads data, and a
        /// return from the attendee page (Back). Any exception is caught and only hides the loading
        /// indicator.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                App._common.ShowLoading("Đang tải...");
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    // The presence of "LichCongTacID" means edit. In that case the attendee lists
                    // come from the caller rather than from the API, and InitData ticks items in
                    // those same instances.
                    if (parameters.ContainsKey("LichCongTacID"))
                    {
                        if (parameters.ContainsKey("LstThanhPhanThamDu_trong"))
                        {
                            this.LstThanhPhanThamDu_trong = (ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>)parameters["LstThanhPhanThamDu_trong"];
                        }
                        if (parameters.ContainsKey("LstThanhPhanThamDu_Ngoai"))
                        {
                            this.LstThanhPhanThamDu_Ngoai = (ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>)parameters["LstThanhPhanThamDu_Ngoai"];
                        }


                        _LichID = parameters["LichCongTacID"].ToString();
                        Title = parameters["Title"]?.ToString();
                        await InitData();
                    }
                    else
                    {
                        Title = parameters["Title"]?.ToString();
                        // Create mode defaults to the current moment, split into today's date at
                        // midnight and the current time of day.
                        NgayGio = DateTime.Now.Date;
                        Gio = DateTime.Now.TimeOfDay;
                        isCheckThemMoi = true;
                        // These three loaders return void and are not awaited, so they run on
                        // their own and fill their lists whenever their calls finish, possibly
                        // after the indicator is hidden.
                        getDanhSachDiaDiem();
                        getDanhSachLichCua();
                        getDanhSachNguoiChuTri();
                        App._common.HideLoading();
                        // Awaited, so both attendee lists are replaced before this branch ends.
                        await GetThanhPhanThamDu();
                    }

                }

                if (parameters.GetNavigationMode() == NavigationMode.Back)
                {
                    // The returned selection; a null Model leads to the else branch, which
                    // restores the ticks from the saved code strings.
                    ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> Model = (ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>)parameters["Model"];
                    if (Model != null)
                    {
                        if (isTrong_Ngoai == true)
                        {
                            // Both strings are rebuilt from scratch. Items with Ma "3","7" and Ten
                            // "A","B" give TPTD_TrongCoQuan "A, B, " and _thanhphan "3,7,".
                            _thanhphan = "";
                            TPTD_TrongCoQuan = "";
                            foreach (var item in Model)
                            {
                                TPTD_TrongCoQuan += item.Ten + ", ";
                                _thanhphan += item.Ma + ",";
                            }
                        }
                        else
                        {
                            _thanhphanngoai = "";
                            TPTD_NgoaiCoQuan = "";
                            foreach (var item in Model)
                            {
                                TPTD_NgoaiCoQuan += item.Ten + ", ";
                                _thanhphanngoai += item.Ma + ",";
                            }
                        }

                    }
                    else
                    {
                        // A leading comma is prepended so that only whole codes match. With
                        // _thanhphan "13,7,", the search string is ",13,7,", so Ma "3" looks for
                        // ",3," and is not ticked. If the list is null, the loop throws and the
                        // outer catch handles it.
                        foreach (var item in LstThanhPhanThamDu_trong)
                        {
                            if (("," + _thanhphan).Contains("," + item.Ma + ","))
                            {
                                item.isCheck = true;
                            }
                            else
                            {
                                item.isCheck = false;
                            }
                        }

                        // Same whole-code matching against _thanhphanngoai for the outside list.
                        foreach (var item in LstThanhPhanThamDu_Ngoai)
                        {
                            if (("," + _thanhphanngoai).Contains("," + item.Ma + ","))
                            {
                                item.isCheck = true;
                            }
                            else
                            {
                                item.isCheck = false;
                            }
                        }
                    }
                }
                App._common.HideLoading();
            }
            catch (Exception e) { App._common.HideLoading();  }
         
            
        }

       

        /// <summary>
        /// Fetches the detail for _LichID, fills the text and time fields, ticks the stored
        /// attendees, and starts the pick-list loaders with the detail so they preselect items. A
        /// null result or any exception shows a toast and leaves the page.
        /// </summary>
        private async Task InitData()
        {
            try
            {
                Detail_lich = new Detail_LichCongTac();
                IsLoadingInit = true;
                var result = await App._connectAPI.Get_ChiTietLichCongTac(_LichID);
                if (result != null)
                {
                    Detail_lich = result;

                    // NgayHop is split into NgayGio and Gio, mirroring how GoSave adds them back.
                    NgayGio = result.LichCongTac.NgayHop.Date;
                    Gio= result.LichCongTac.NgayHop.TimeOfDay;
                    NoiDungVV = result.LichCongTac.NoiDungCongViec;
                    NoiDungChuanBiVV = result.LichCongTac.ChuanBi;
                    
                    // A null ID string becomes an empty array. Empty pieces, such as the one after
                    // a trailing comma, are skipped by the check below.
                    string[] arr = result.ThanhPhanNgoaiID?.Split(',') ?? new string[0];
                    foreach (string item in arr)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            // For each stored ID, the list is scanned and every item with that Ma
                            // is ticked and appended. The display text therefore follows the order
                            // of the stored IDs, not the list order. Concatenating onto a null
                            // string starts from empty, so the first append gives e.g. "A, ".
                            if (LstThanhPhanThamDu_Ngoai?.Count > 0)
                            {
                                foreach (var ca in LstThanhPhanThamDu_Ngoai)
                                {
                                    if (ca.Ma == item)
                                    {
                                       // Ticks the first item whose Ma equals the ID, which is ca
                                       // itself when codes are unique.
                                       LstThanhPhanThamDu_Ngoai.Where(x => x.Ma==item).FirstOrDefault().isCheck=true;
                                        TPTD_NgoaiCoQuan += ca.Ten+", ";
                                        _thanhphanngoai += ca.Ma + ",";
                                    }
                                }
                            }
                        }
                    }

                    // Same matching for the inside list, filling TPTD_TrongCoQuan and _thanhphan.
                    string[] arr2 = result.ThanhPhanTrongID?.Split(',') ?? new string[0];
                    foreach (string item in arr2)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            if (LstThanhPhanThamDu_trong?.Count > 0)
                            {
                                foreach (var ca in LstThanhPhanThamDu_trong)
                                {
                                    if (ca.Ma == item)
                                    {
                                        LstThanhPhanThamDu_trong.Where(x => x.Ma == item).FirstOrDefault().isCheck = true;
                                        TPTD_TrongCoQuan += ca.Ten+", ";
                                        _thanhphan += ca.Ma + ",";
                                    }
                                }
                            }
                        }
                    }


                    // Passing the detail makes each loader select the item that matches the stored
                    // place, type and presider.
                    getDanhSachDiaDiem(result);
                    getDanhSachLichCua(result);
                    getDanhSachNguoiChuTri(result);
                }
                else
                {
                    // A null detail leaves nothing to edit, so the page closes after the toast.
                    App._common.Toast("Tải dữ liệu không thành công", 1000, 1, "style", "background");
                    await NavigationService.GoBackAsync();
                }
                   
                
                // Not reached when an exception is thrown; the catch below resets the flag itself.
                IsLoadingInit = false;
            }
            catch (Exception e)
            {
                IsLoadingInit = false;
                System.Diagnostics.Debugger.Break();
                App._common.Toast("Tải dữ liệu không thành công", 1000, 1, "style", "background");
                await NavigationService.GoBackAsync();
            }
        }
        /// <summary>
        /// Fetches the inside list with "0" and the outside list with "1". A null or empty result
        /// keeps the current collection, and errors are swallowed after the debugger break.
        /// </summary>
        private async Task GetThanhPhanThamDu(Detail_LichCongTac data = null)
        {
            try
            {
                var result = await App._connectAPI.Get_ListThanhPhanDu("0");
                var result1 = await App._connectAPI.Get_ListThanhPhanDu("1");

                if (result?.Count > 0)
                {
                    LstThanhPhanThamDu_trong = new ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>(result);

                }

                if (result1?.Count > 0)
                {
                    LstThanhPhanThamDu_Ngoai = new ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>(result1);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        /// <summary>
        /// Loads the places and, when detail data is given, selects the one whose Ma equals the
        /// stored DMPhongHopID as text. If there is no match, or the list never loaded, the
        /// selection becomes null.
        /// </summary>
        private async void getDanhSachDiaDiem(Detail_LichCongTac data = null)
        {
            try
            {
                var result = await App._connectAPI.Get_ListDiaDiem();

                if (result?.Count > 0)
                {

                    foreach (var item in result)
                    {
                        // An empty or null Ten is replaced by a single space before the list is
                        // bound.
                        if (string.IsNullOrEmpty(item.Ten))
                        {
                            item.Ten = " ";
                        }
                    }

                    LstDiaDiem = new ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>(result);

                }

                if (data != null)
                {
                    // If LichCongTac is null, the comparison is against null, and no item with a
                    // non-null Ma matches.
                    var itempu = LstDiaDiem?.Where(x => x.Ma == data.LichCongTac?.DMPhongHopID.ToString()).FirstOrDefault();
                    LstDiaDiem_item = itempu;
                }
                

               
            }
            catch (Exception e)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        /// <summary>
        /// Loads the presiders and, with detail data, selects the one whose CanBoID equals
        /// CanBoID_ChuTri. Exceptions are swallowed after the debugger break.
        /// </summary>
        private async void getDanhSachNguoiChuTri(Detail_LichCongTac data=null)
        {
            try
            {
                var result = await App._connectAPI.Get_ListNguoiChuTri();



                if (result?.Count > 0)
                {
                    //Doi truong NguoiChuTri thanh ten, vi install API khong doi truong
                    foreach (var item in result)
                    {
                        if (string.IsNullOrEmpty(item.HoTen))
                        {
                            item.HoTen = item.NguoiChuTri;
                        }
                    }
                    LstNguoiChuTri = new ObservableCollection<NguoiChuTri_Model>(result);
                    
                }


                
                if (data != null)
                {
                   // A failed match sets the selection to null, so GoSave then sends null for the
                   // presider name and ID.
                   var itempu= LstNguoiChuTri?.Where(x => x.CanBoID == data.LichCongTac?.CanBoID_ChuTri).FirstOrDefault();
                    LstNguoiChuTri_item = itempu;
                }
                


            }
            catch (Exception e)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        /// <summary>
        /// Loads the LichCua types, turns a null TenLoaiLich into an empty string, and with detail
        /// data selects the entry with the stored LoaiLichID.
        /// </summary>
        private async void getDanhSachLichCua(Detail_LichCongTac data = null)
        {
            try
            {
                var result = await App._connectAPI.Get_ListLichLamViecCua();
                 

                if (result?.Count > 0)
                {
                    foreach (var item in result)
                    {
                        if (string.IsNullOrEmpty(item.TenLoaiLich))
                        {
                            item.TenLoaiLich = "";
                        }
                    }
                    LstLichCua = new ObservableCollection<LichCua_Model>(result);

                }

                if (data != null)
                {
                    // When nothing matches, LstLichCua_item becomes null and the save call passes
                    // null for the type ID.
                    var itempu = LstLichCua?.Where(x => x.LoaiLichID == data.LichCongTac?.LoaiLichID).FirstOrDefault();
                    LstLichCua_item = itempu;
                }

                
            }
            catch (Exception e)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
    }
}
