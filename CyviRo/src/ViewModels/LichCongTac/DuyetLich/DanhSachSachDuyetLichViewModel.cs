/*
 * Shows the list of schedules waiting for approval and runs the approve, cancel-approval,
 * postpone, delete, edit and reschedule actions on one row. Each action command calls the API with
 * the row's lichCongTacID and, when the returned status is above zero, reloads the whole list
 * through InitData. InitData runs at construction and again whenever a "reloadDanhSachDuyetLich"
 * message arrives, which DoiLichViewModel sends after a successful reschedule. OnNavigatedTo
 * separately loads the two participant lists that GoSuaLich forwards to the edit page.
 */
using Acr.UserDialogs;
using Prism.Navigation;
using CyviRo.Models.LichCongTac;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyviRo.ViewModels.LichCongTac.DuyetLich
{
    public class DanhSachSachDuyetLichViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced with a new collection on every reload, then filled item by item, so the bound
        /// list empties first and refills as items are added.
        /// </summary>
        private ObservableCollection<DanhSachDuyetLich_Model> _danhSachDuyet;
        public ObservableCollection<DanhSachDuyetLich_Model> DanhSachDuyet
        {
            get { return _danhSachDuyet; }
            set
            {
                SetProperty(ref _danhSachDuyet, value);
            }
        }
       /// <summary>
       /// Filled by GetThanhPhanThamDu from Get_ListThanhPhanDu("0"). It stays null until a
       /// non-empty response arrives, and GoSuaLich forwards it as it stands.
       /// </summary>
       private ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> _lstThanhPhanThamDu_trong;
        public ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> LstThanhPhanThamDu_trong
        {
            get { return _lstThanhPhanThamDu_trong; }
            set
            {
                SetProperty(ref _lstThanhPhanThamDu_trong, value);
            }
        }
        /// <summary>
        /// Filled from Get_ListThanhPhanDu("1"), with the same null and empty rules as the list
        /// above.
        /// </summary>
        private ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> _lstThanhPhanThamDu_ngoai;
        public ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> LstThanhPhanThamDu_Ngoai
        {
            get { return _lstThanhPhanThamDu_ngoai; }
            set
            {
                SetProperty(ref _lstThanhPhanThamDu_ngoai, value);
            }
        }

        /// <summary>
        /// Each command shares the IsBusy gate, so a second tap while a dialog or request is open
        /// is dropped. GoDuyet resets IsBusy even when an awaited step throws; the other commands
        /// reset it only after their awaited steps finish.
        /// </summary>
        public Command GoDuyet => new Command<DanhSachDuyetLich_Model>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Message = "Ông/Bà có chắc muốn duyệt?",
                OkText = "Có",
                CancelText = "Không",
            });
            if (result)
            {
                // Passes 1 as the second argument, and GoHuyDuyet passes 2 to the same call. A
                // status of zero or below shows the failure toast.
                var getStatus = await App._connectAPI.Get_DuyetLich(obj.lichCongTacID, 1);
                if (getStatus > 0)
                {
                    // InitData is async void, so it is not awaited: the toast shows and IsBusy
                    // resets while the list is still reloading.
                    InitData();
                    App._common.Toast("Duyệt thành công.", 2000, 3, "", "");
                }
                else
                {
                    App._common.Toast("Duyệt không thành công.", 2000, 3, "style", "background");
                }
            }
            }
            catch (Exception)
            {
                Debugger.Break();
            }
            finally
            {
                IsBusy = false;
            }
        });

        public Command GoHuyDuyet => new Command<DanhSachDuyetLich_Model>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Message = "Ông/Bà có chắc muốn huỷ duyệt?",
                OkText = "Có",
                CancelText = "Không",
            });
            if (result)
            {
                var getStatus = await App._connectAPI.Get_DuyetLich(obj.lichCongTacID, 2);
                if (getStatus > 0)
                {
                    InitData();
                    App._common.Toast("Huỷ Duyệt thành công.", 2000, 3, "", "");
                }
                else
                {
                    App._common.Toast("Hủy Duyệt không thành công.", 2000, 3, "style", "background");
                }
            }
            // There is no try/finally here, so an exception from the dialog or the API leaves
            // IsBusy true and blocks every command that checks it.
            IsBusy = false;
        });

        public Command GoHoanLich => new Command<DanhSachDuyetLich_Model>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // Unlike approve and delete, postponing runs straight away with no confirmation
            // dialog.
            var getStatus = await App._connectAPI.Get_HoanLich(obj.lichCongTacID);
            if (getStatus > 0)
            {
                InitData();
                App._common.Toast("Hoãn lịch thành công.", 2000, 3, "", "");
            }
            else
            {
                App._common.Toast("Hoãn lịch không thành công.", 2000, 3, "style", "background");
            }
            IsBusy = false;
        });

        public Command GoXoa => new Command<DanhSachDuyetLich_Model>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Message = "Xác nhận xóa ?",
                OkText = "Có",
                CancelText = "Không",
            });
            if (result)
            {
                var getStatus = await App._connectAPI.Get_XoaLich(obj.lichCongTacID);
                if (getStatus > 0)
                {
                    InitData();
                    App._common.Toast("Xóa thành công.", 2000, 3, "", "");
                }
                else
                {
                    App._common.Toast("Xóa không thành công.", 2000, 3, "style", "background");
                }
            }
            IsBusy = false;
        });

        //--Sửa lịch
        public Command GoSuaLich => new Command<DanhSachDuyetLich_Model>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var nav = new NavigationParameters();
            nav.Add("LichCongTacID", obj.lichCongTacID);
            nav.Add("Title", "Sửa lịch");
            // Either list may still be null if OnNavigatedTo's load has not finished or returned
            // nothing.
            nav.Add("LstThanhPhanThamDu_trong", LstThanhPhanThamDu_trong);
            nav.Add("LstThanhPhanThamDu_Ngoai", LstThanhPhanThamDu_Ngoai);
            await NavigationService.NavigateAsync(new Uri("/ThemSua_LichView", UriKind.Relative), nav);
            IsBusy = false;
        });

        public Command GoDoiLich => new Command<DanhSachDuyetLich_Model>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var nav = new NavigationParameters();
            nav.Add("LichCongTacID", obj.lichCongTacID);
            await NavigationService.NavigateAsync(new Uri("/DoiLichView", UriKind.Relative), nav);
            IsBusy = false;
        });

        public DanhSachSachDuyetLichViewModel(INavigationService navigationService)
           : base(navigationService)
        {
            InitData();
            // The subscription holds this instance until Destroy removes it, so the list keeps
            // reloading on each message for as long as the page lives.
            MessagingCenter.Subscribe<string>(this, "reloadDanhSachDuyetLich", (sender) =>
            {
                InitData();
            });
        }

        public override void Destroy()
        {
            base.Destroy();
            MessagingCenter.Unsubscribe<string>(this, "reloadDanhSachDuyetLich");
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Runs on every navigation to this page, so both participant lists are fetched again
            // each time.
            await GetThanhPhanThamDu();
        }
        private async Task GetThanhPhanThamDu()
        {
            try
            {
                // The two requests run one after the other. If the first throws, the second is
                // skipped and both lists keep their previous values.
                var data_tptd_trong = await App._connectAPI.Get_ListThanhPhanDu("0");
                var data_tptd_ngoai = await App._connectAPI.Get_ListThanhPhanDu("1");
                // An empty or null result leaves the existing list in place instead of clearing
                // it.
                if (data_tptd_trong?.Count > 0)
                {
                    LstThanhPhanThamDu_trong = new ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>(data_tptd_trong);
                }
                if (data_tptd_ngoai?.Count > 0)
                {
                    LstThanhPhanThamDu_Ngoai = new ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>(data_tptd_ngoai);
                }
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }

        private async void InitData()
        {
            try
            {
                DanhSachDuyet = new ObservableCollection<DanhSachDuyetLich_Model>();
                // IsHaveData is set true while loading, so no empty-data state shows before the
                // response arrives.
                IsLoadingInit = true;
                IsHaveData = true;

                var list = await App._connectAPI.Get_DanhSachDuyetLich();
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        // Builds the display label from the weekday name and the date. A meeting
                        // on a Friday becomes "Thứ sáu - " followed by the date in dd/MM/yyyy.
                        item.TNT_Hop = getVietSubWeek(item.ngayHop.DayOfWeek.ToString()) + " - " + item.ngayHop.ToString("dd/MM/yyyy");
                        DanhSachDuyet.Add(item);
                    }
                }
                // With a null list both comparisons are false. Ten items set IsPhanTrang true and
                // nine leave it false.
                IsPhanTrang = list?.Count >= 10;
                IsHaveData = list?.Count > 0;

                IsLoadingInit = false;
            }
            catch (Exception)
            {
                // IsHaveData keeps the true value it was given at the start of loading, and the
                // list keeps any items added before the failure.
                IsLoadingInit = false;
                Debugger.Break();
            }
        }
        /// <summary>
        /// Matches the English DayOfWeek names produced by ToString(). Any other input returns an
        /// empty string, which leaves the label starting with " - ".
        /// </summary>
        public string getVietSubWeek(string day)
        {
            string result = "";
            switch (day)
            {
                case "Sunday":
                    result = "Chủ nhật";
                    break;
                case "Monday":
                    result = "Thứ hai";
                    break;
                case "Tuesday":
                    result = "Thứ ba";
                    break;
                case "Wednesday":
                    result = "Thứ tư";
                    break;
                case "Thursday":
                    result = "Thứ năm";
                    break;
                case "Friday":
                    result = "Thứ sáu";
                    break;
                case "Saturday":
                    result = "Thứ bảy";
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
