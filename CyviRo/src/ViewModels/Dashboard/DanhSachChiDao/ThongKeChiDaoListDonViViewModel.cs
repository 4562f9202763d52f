/*
 * Shows one unit's directive statistics by department or book, keeping only rows that still have
 * unhandled items. On first navigation the parameters are stored in fields, and init asks
 * getListChiDao for the totals, names each row and filters the rows before publishing them through
 * ThongKeTong. Tapping a row opens the per-unit directive list for that row's department and book.
 */
using Newtonsoft.Json;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Models.DashBoard.ThongKe_DB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.ViewModels.Dashboard.DanhSachChiDao
{
    public class ThongKeChiDaoListDonViViewModel : ViewModelBase
    {
        ICommon _common;
        Commons.Settings.IAppSettings _appSettings;
        private ThongKeChiDaoTongModel _thongKeTong;

        public ThongKeChiDaoTongModel ThongKeTong
        {
            get { return _thongKeTong; }
            set { SetProperty(ref _thongKeTong, value); }
        }
        private string _NgayHienTai;

        public string NgayHienTai
        {
            get { return _NgayHienTai; }
            set { SetProperty(ref _NgayHienTai, value); }
        }

        private string _userID;
        private string _donViID;
        private string _boSoID;
        private string _loaiChiDao;
        private string _capDoThongKe;
        private string _loaiThongKe;
        private string _quyen;
        private bool _isPhongXuLy_CapDoPhong;

        /// <summary>
        /// The tapped row is the command parameter. The command sends the current user id, an empty
        /// _loaiChiDao, App.Key_QH_CH_KH as _tinhTrang and "P" as _loaiThongKe.
        /// </summary>
        public Command goThongKeChiDao_LstUser
        {
            get
            {
                return new Command<Models.DashBoard.ThongKe_DB.VANBANDEN_ThongKe_App_Model>(
                    async (Models.DashBoard.ThongKe_DB.VANBANDEN_ThongKe_App_Model value) =>
                {
                    if (IsBusy)
                    { return; }
                    IsBusy = true;
                    GoSend_ThongKeChiDaoList_ByDonViView(App._appSetting.UserID.ToString(), value.PhongBanID.ToString(),
                    value.BoSoID.ToString(), "", App.Key_QH_CH_KH, "P");
                    // GoSend is async void and is not awaited, so IsBusy clears as soon as
                    // navigation starts.
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// These parameters hide the fields of the same names, so the fields stay unchanged.
        /// _nguoiXuLyID is added as null when it is not given.
        /// </summary>
        public async void GoSend_ThongKeChiDaoList_ByDonViView(string _userID, string _donViID, string _boSoID, string _loaiChiDao, string _tinhTrang, string _loaiThongKe, string _nguoiXuLyID = null)
        {
            NavigationParameters para = new NavigationParameters();
            para.Add("_userID", _userID);
            para.Add("_donViID", _donViID);
            para.Add("_boSoID", _boSoID);
            para.Add("_loaiChiDao", _loaiChiDao);
            para.Add("_tinhTrang", _tinhTrang);
            para.Add("_loaiThongKe", _loaiThongKe);
            para.Add("_nguoiXuLyID", _nguoiXuLyID);
            await NavigationService.NavigateAsync(new Uri("/ThongKeChiDaoList_ByDonViView", UriKind.Relative), para);
        }
        public ThongKeChiDaoListDonViViewModel(INavigationService navigationService)
        : base(navigationService)
        {
            NgayHienTai = DateTime.Now.ToString("dd/MM/yyyy");
            // Starts true, so the no-data state shows only after a load returns nothing.
            IsHaveData = true;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    _userID = parameters["userID"]?.ToString();
                    _donViID = parameters["donViID"].ToString();
                    _boSoID = parameters["boSoID"]?.ToString();
                    _loaiChiDao = parameters["loaiChiDao"]?.ToString();
                    _capDoThongKe = parameters["capDoThongKe"]?.ToString();
                    _loaiThongKe = parameters["loaiThongKe"]?.ToString();
                    _quyen = parameters["quyen"]?.ToString();

                    // Parsed only when present, otherwise it stays false. bool.Parse accepts only
                    // "True" or "False" in any case; other text throws and init is never called.
                    if (parameters["isPhongXuLy_CapDoPhong"]?.ToString() != null)
                    {
                        _isPhongXuLy_CapDoPhong = bool.Parse(parameters["isPhongXuLy_CapDoPhong"]?.ToString());
                    }
                    init();
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }

        public async void init()
        {
            try
            {
                IsLoadingInit = true;
                // _capDoThongKe must be "True" or "False". Any other value throws, and the catch
                // only clears IsLoadingInit, leaving IsHaveData true and ThongKeTong unset.
                var json = await App._connectAPI.getListChiDao(_userID,_donViID,_boSoID,_loaiThongKe,Boolean.Parse(_capDoThongKe),_loaiChiDao,_quyen,_isPhongXuLy_CapDoPhong);
                if((json!=null))
                {
                    List<VANBANDEN_ThongKe_App_Model> ListTemp = new List<VANBANDEN_ThongKe_App_Model>();
                    foreach(VANBANDEN_ThongKe_App_Model item in json.DanhSachXuLy)
                    {
                        // Rows with no XuLy label fall back to TenBoSo.
                        item.XuLy = String.IsNullOrEmpty(item.XuLy) ? item.TenBoSo : item.XuLy;
                        // For example, counts of 0, 0 and 3 keep the row, while three zeros drop
                        // it.
                        if (item.ChuaXuLyConHan > 0 || item.ChuaXuLyKhongCoHan > 0 || item.ChuaXuLyQuaHan > 0)
                        {
                            ListTemp.Add(item);
                        }
                    }
                    ThongKeTong = json;
                    ThongKeTong.DanhSachXuLy = ListTemp;
                }
                else
                {
                    // Only a null response sets this; an exception leaves it true.
                    IsHaveData = false;
                }
                IsLoadingInit = false;
            }
            catch (Exception ex)
            {
                IsLoadingInit = false;
            }
        }
    }
}
