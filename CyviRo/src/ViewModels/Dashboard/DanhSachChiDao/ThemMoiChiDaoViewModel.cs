/*
 * Collects content, a deadline, a unit and an optional assignee for a new directive, and sends
 * them to the API. The constructor starts both pick-list loads without waiting, so each list fills
 * in the background as its response arrives. GoSave checks the unit and the content, formats the
 * deadline, calls ThemMoiChiDao, then navigates back. IsBusy keeps a second tap from starting
 * another save while one is running.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Xamarin.Forms;
using CyviRo.ViewModels;
using CyviRo.HttpConnect;
using CyviRo.Models.DashBoard.ChiDao;

namespace CyviRo.ViewModels.Dashboard.DanhSachChiDao
{
    /// <summary>
    /// Create form for a new directive; same fields and validation as the edit form, but starts
    /// empty with the deadline set to now.
    /// </summary>
    class ThemMoiChiDaoViewModel : ViewModelBase
    {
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
        /// The getter builds a new Command on every read, so the busy guard lives in the IsBusy
        /// property and not in the command object.
        /// </summary>
        public Command GoSave
        {
            get
            {
                return new Command(async () =>
                {
                    // A repeated tap during a save returns here, so at most one ThemMoiChiDao call
                    // is in flight.
                    if (IsBusy)
                    { return; }
                    IsBusy = true;
                    App._common.ShowLoading("...");
                    
                    try
                    {
                        // DonViItem is null until the user picks a unit.
                        if (DonViItem == null || DonViItem.Value <= 0)
                        {
                            App._common.Toast("Chưa chọn đơn vị thực hiện", 3000, 1, "style", "background");

                        }
                        else if (String.IsNullOrEmpty(NoiDung))
                        {
                            App._common.Toast("Chưa nhập nội dung", 3000, 1, "style", "background");
                        }
                        else
                        {
                            // Same month-before-day deadline format as the edit screen, e.g.
                            // "08:00 12/01/2024" for 1 December.
                            string hanxulyy = HanXuLy.ToString("HH:mm MM/dd/yyyy");
                            // The assignee is optional here: a missing item or value passes null
                            // to the API.
                            long taskk = await App._connectAPI.ThemMoiChiDao(NoiDung, hanxulyy, DonViItem.Value.ToString(), NguoiThucHienItem?.Value?.ToString());
                            // The page is left only when the API call returns without throwing; an
                            // exception skips this line and keeps the user on the form.
                            await NavigationService.GoBackAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        Debugger.Break();
                    }
                    // Both validation toasts and the catch fall through to here, so the loading
                    // overlay is hidden and the command unlocked on every path.
                    App._common.HideLoading();
                    IsBusy = false;
                });
            }
        }



        /// <summary>
        /// These keys are the first argument to getListDanhMuc and choose which list the server
        /// returns.
        /// </summary>
        private string keygetDMNguoiThucHien = "NguoiThucHienByDonVi";
        private string keygetDMDonVI = "DM_DonViThucHien";

        public ThemMoiChiDaoViewModel(INavigationService navigationService) : base(navigationService)
        {
            // Defaults the deadline to the current time so the picker starts from a valid date.
            HanXuLy =DateTime.Now;
            DmDonVis=new ObservableCollection<DanhMuc_Lst>();

            DmNguoiThucHien = new ObservableCollection<DanhMuc_Lst>();

            // Both calls are async void and are not awaited, so they run side by side, finish in
            // any order, and may still be loading when the user first opens a picker.
            GetDanhSachDonViThucHien();
            GetDanhSachNguoiThucHien();

        }

        /// <summary>
        /// Assignees are fetched for the logged-in user's unit and user id, so picking a different
        /// unit on the form does not change this list.
        /// </summary>
        public async void GetDanhSachNguoiThucHien()
        {
            try
            {
                var jsonDm = await App._connectAPI.getListDanhMuc(keygetDMNguoiThucHien, App._appSetting.DonViID.ToString(), App._appSetting.UserID.ToString());
                // A null or empty result leaves the list as it is.
                if (jsonDm?.Count > 0)
                {
                    foreach (DanhMuc_Lst itemdm in jsonDm)
                    {
                        // Each Add notifies the bound view, so items show up one at a time.
                        DmNguoiThucHien.Add(itemdm);
                    }
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }
        /// <summary>
        /// Any exception from the request is caught inside the method, so a failed load leaves the
        /// list empty and is not reported to the constructor.
        /// </summary>
        public async void GetDanhSachDonViThucHien()
        {

            try
            {
                // The unit list is filtered only by the user's unit, so the third argument is
                // passed as null.
                var jsonDm = await App._connectAPI.getListDanhMuc(keygetDMDonVI, App._appSetting.DonViID.ToString(),null);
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
