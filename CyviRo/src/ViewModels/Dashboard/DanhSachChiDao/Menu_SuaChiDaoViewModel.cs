/*
 * Loads one directive into an edit form and sends the changes back. The constructor starts filling
 * the unit and assignee lookup lists and keeps the combined task in _dmLoaded. On first navigation
 * the directive id is read, and init fetches the detail, waits for both lists, then copies the
 * detail into the bound properties. GoSave checks that a unit and some content are set, sends the
 * update, and goes back only when the call does not return -1.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using CyviRo.ViewModels;
using CyviRo.HttpConnect;
using CyviRo.Models.DashBoard.ChiDao;

namespace CyviRo.ViewModels.Dashboard.DanhSachChiDao
{
    public class Menu_SuaChiDaoViewModel : ViewModelBase
    {
        /// <summary>
        /// Set from the "chidaoid" parameter before init runs, and sent unchanged on save.
        /// </summary>
        private String _ChidaoID;
        private string _NoiDung;

        public string NoiDung
        {
            get { return _NoiDung; }
            set { SetProperty(ref _NoiDung, value); }
        }

        private DateTime _HanXuLy;

        public DateTime HanXuLy
        {
            get { return _HanXuLy; }
            set { SetProperty(ref _HanXuLy, value); }
        }

       

        private ObservableCollection<DanhMuc_Lst> _dmDonVis;

        public ObservableCollection<DanhMuc_Lst> DmDonVis
        {
            get { return _dmDonVis; }
            set { SetProperty(ref _dmDonVis, value); }
        }

        private ObservableCollection<DanhMuc_Lst> _DmNguoiThucHien;

        public ObservableCollection<DanhMuc_Lst> DmNguoiThucHien
        {
            get { return _DmNguoiThucHien; }
            set { SetProperty(ref _DmNguoiThucHien, value); }
        }

        private DanhMuc_Lst _DonViItem;

        public DanhMuc_Lst DonViItem
        {
            get { return _DonViItem; }
            set { SetProperty(ref _DonViItem, value); }
        }

        private DanhMuc_Lst _NguoiThucHienItem;

        public DanhMuc_Lst NguoiThucHienItem
        {
            get { return _NguoiThucHienItem; }
            set { SetProperty(ref _NguoiThucHienItem, value); }
        }
        /// <summary>
        /// The getter builds a new Command on each read, and the IsBusy check makes a second tap do
        /// nothing while a save is running.
        /// </summary>
        public Command GoSave
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    { return; }
                    IsBusy = true;
                    App._common.ShowLoading("...");

                    try
                    {
                        // A unit Value of zero or less counts as no choice and is checked before
                        // content, so each tap shows at most one message.
                        if (DonViItem.Value <= 0)
                        {
                            App._common.Toast("Chưa chọn đơn vị thực hiện", 3000, 1, "style", "background");

                        }
                        else if (String.IsNullOrEmpty(NoiDung))
                        {
                            App._common.Toast("Chưa nhập nội dung", 3000, 1, "style", "background");
                        }
                        else
                        {
                            // Hours and minutes come first, then month, day and four-digit year,
                            // with month before day, so 2:05 PM starts with "14:05".
                            string hanxulySent = HanXuLy.ToString("HH:mm MM/dd/yyyy");
                            // Unlike the create screen, the assignee is read without null checks
                            // here, so a save with no assignee item or value ends in the catch
                            // instead of sending an empty assignee.
                            // The page is left only when the update succeeds; otherwise the user
                            // stays on the form with a message.
                            if (await App._connectAPI.SuaChiDao(_ChidaoID, NoiDung, hanxulySent, DonViItem.Value.ToString(), NguoiThucHienItem.Value.ToString()) != -1)
                                await NavigationService.GoBackAsync();
                            else
                                App._common.Toast("Lưu không thành công", 3000, 1, "style", "background");
                        }
                    }
                    catch (Exception ex)
                    {
                        Debugger.Break();
                        App._common.Toast("Lưu không thành công", 3000, 1, "style", "background");
                    }
                    // Reached after success, a refused form and the catch alike, because the catch
                    // does not rethrow, so the spinner always closes and IsBusy is cleared.
                    App._common.HideLoading();
                    IsBusy = false;
                });
            }
        }



        /// <summary>
        /// Keys passed to getListDanhMuc that choose which lookup list the server returns.
        /// </summary>
        private string keygetDMNguoiThucHien = "NguoiThucHienByDonVi";
        private string keygetDMDonVI = "DM_DonViThucHien";
        private Task _dmLoaded;

        public Menu_SuaChiDaoViewModel(INavigationService navigationService) : base(navigationService)
        {
          
            
            DmDonVis = new ObservableCollection<DanhMuc_Lst>();

            DmNguoiThucHien = new ObservableCollection<DanhMuc_Lst>();

            // Both lists start loading here; init waits for them before it sets the selected
            // items, as a picker clears its selection when its list fills afterwards.
            _dmLoaded = Task.WhenAll(GetDanhSachDonViThucHien(), GetDanhSachNguoiThucHien());

        }



        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Only a fresh navigation loads data, so coming back from a later page keeps what
                // the user has typed.
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    _ChidaoID = parameters["chidaoid"]?.ToString();
                    init();
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }


        /// <summary>
        /// This is async void, so callers cannot await it; every failure ends in a toast inside.
        /// </summary>
        public async void init()
        {
            try
            {
                App._common.ShowLoading("...");
                ChiDao_Deltail_Model chidaoitem = await App._connectAPI.Get_ChiDaoDetail(_ChidaoID);
                // The detail request runs while the lists may still be loading. Both list loaders
                // catch their own errors, so this await completes even when a list fails.
                await _dmLoaded;
                if(chidaoitem!=null)
                {
                    NoiDung = chidaoitem.NoiDungCongViec;
                    // The selections are new objects built from the detail's ids and names, not
                    // entries taken from the loaded lists.
                    NguoiThucHienItem = new DanhMuc_Lst()
                    {
                        Text = chidaoitem.TenNguoiThucHien,
                        Value = chidaoitem.NguoiThucHienID
                    };
                    DonViItem = new DanhMuc_Lst()
                    {
                        Text = chidaoitem.TenDonViThucHien,
                        Value = chidaoitem.DonViThucHienID
                    };
                    // DateTime.Parse uses the current culture. Text it cannot read throws and
                    // shows the load-failed toast, even though NoiDung and both selections are
                    // already set.
                    HanXuLy = DateTime.Parse(chidaoitem.HanXuLy);
                }
                else
                    App._common.Toast("Tải dữ liệu không thành công", 3000, 1, "style", "background");
            }
            catch (Exception ex)
            {
                Debugger.Break();
                App._common.Toast("Tải dữ liệu không thành công", 3000, 1, "style", "background");
            }

            App._common.HideLoading();
        }

        /// <summary>
        /// Requests assignees with the user's unit id and user id from app settings. A null or
        /// empty answer leaves the list empty, and errors are swallowed so _dmLoaded still
        /// completes.
        /// </summary>
        public async Task GetDanhSachNguoiThucHien()
        {
            try
            {
                var jsonDm = await App._connectAPI.getListDanhMuc(keygetDMNguoiThucHien, App._appSetting.DonViID.ToString(), App._appSetting.UserID.ToString());
                if (jsonDm?.Count > 0)
                {
                    foreach (DanhMuc_Lst itemdm in jsonDm)
                    {
                        // Items are only appended and never cleared, so this must run once; the
                        // constructor is its only caller.
                        DmNguoiThucHien.Add(itemdm);
                    }
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }
        public async Task GetDanhSachDonViThucHien()
        {

            try
            {
                // The unit list is requested with the user's unit id and no user id.
                var jsonDm = await App._connectAPI.getListDanhMuc(keygetDMDonVI, App._appSetting.DonViID.ToString(), null);
                if (jsonDm?.Count > 0)
                {
                    foreach (DanhMuc_Lst itemdm in jsonDm)
                    {
                        DmDonVis.Add(itemdm);
                    }
                }

            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }

    }
}
