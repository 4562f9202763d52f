/*
 * Builds a two-group pick list of departments and users fetched through App._connectAPI, lets the
 * user filter it by name and tick entries, and hands the ticked entries back to the previous page.
 * OnNavigatedTo must run first: it fetches both lists, groups them under "Phòng ban" and "Người
 * dùng", pre-ticks anything passed in "Model", and creates dataSearch_Last_RollBack. DanhbaGrouped
 * and dataSearch_Last start out holding the same group objects, and filtered groups reuse the same
 * entry objects, so a tick or an isVisible change shows in every view of the list. DanhbaItem
 * keeps dataSearch_Last_RollBack in step with the ticks, and GoCommand returns it together with
 * text_damnhiem.
 */
using Prism.Common;
using Prism.Navigation;
using CyviRo.Models.DashBoard.VanBan;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Dashboard.DanhSachButPhe
{
    public class DanhSachNguoiDungViewModel : ViewModelBase
    {
        string _donviID;
        string _PhongbanID;
        /// <summary>
        /// Read from the "text_damnhiem" navigation parameter and passed back unchanged by
        /// GoCommand.
        /// </summary>
        string text_damnhiem;

        /// <summary>
        /// The groups on screen; TimKiemCommand replaces this with a filtered copy, so it can hold
        /// fewer groups or entries than dataSearch_Last.
        /// </summary>
        ObservableCollection<NguoiDung_PhongBan_Model> _danhbaGrouped = new ObservableCollection<NguoiDung_PhongBan_Model>();
        /// <summary>
        /// The full grouped list that every search filters from, which is why clearing the search
        /// text brings back all entries.
        /// </summary>
        ObservableCollection<NguoiDung_PhongBan_Model> dataSearch_Last = new ObservableCollection<NguoiDung_PhongBan_Model>();
        /// <summary>
        /// The running list of ticked entries; it is created in OnNavigatedTo, seeded from the
        /// incoming "Model", and sent back by GoCommand.
        /// </summary>
        List<ObjectNguoiDungPhongBanModel> dataSearch_Last_RollBack;
        public ObservableCollection<NguoiDung_PhongBan_Model> DanhbaGrouped
        {
            get { return _danhbaGrouped; }
            set { SetProperty(ref _danhbaGrouped, value); }
        }

        /// <summary>
        /// Filters by case-insensitive substring on TenNguoiDungOrPhongBan after RemoveUnicode. The
        /// matches keep their original keyloai grouping, and a group with no match is dropped. For
        /// example, with three departments of which one matches, the result is a single "Phòng ban"
        /// group holding that one entry.
        /// </summary>
        public Command TimKiemCommand => new Command<string>((text) =>
        {
            // The IsBusy check drops a tap that arrives while another command is still running;
            // the same guard appears in each command here.
            if (IsBusy)
                return;
            IsBusy = true;
            IsLoading = true;
            if (!string.IsNullOrEmpty(text))
            {
                // The key is lowercased before RemoveUnicode, while each name goes through
                // RemoveUnicode before ToLower.
                var key = App._common.RemoveUnicode(text.ToLower());
                ObservableCollection<NguoiDung_PhongBan_Model> obs = new ObservableCollection<NguoiDung_PhongBan_Model>();
                foreach (var item in dataSearch_Last)
                {
                    foreach (var chucvu in item.ObjectModel)
                    {
                        if (App._common.RemoveUnicode(chucvu.TenNguoiDungOrPhongBan).ToLower().Contains(key))
                        {
                            // Looks up the filtered group for this keyloai and creates it on its
                            // first match, so each original group appears at most once in the
                            // result.
                            if (obs.Where(x => x.keyloai == item.keyloai).Count() > 0)
                            {
                                obs.Where(x => x.keyloai == item.keyloai).FirstOrDefault().ObjectModel.Add(chucvu);
                            }
                            else
                            {
                                obs.Add(new NguoiDung_PhongBan_Model { keyloai = item.keyloai, ObjectModel = new List<ObjectNguoiDungPhongBanModel>() });
                                obs.Where(x => x.keyloai == item.keyloai).FirstOrDefault().ObjectModel.Add(chucvu);
                            }
                        }

                    }

                }
                DanhbaGrouped = new ObservableCollection<NguoiDung_PhongBan_Model>(obs);
            }
            else
            {
                // Empty or null text restores every group from the full list.
                DanhbaGrouped = new ObservableCollection<NguoiDung_PhongBan_Model>(dataSearch_Last);
            }

            IsLoading = false;
            IsBusy = false;
        });

        /// <summary>
        /// Toggles a tick and mirrors it in the selection list. Removal matches by NguoiDungID and
        /// PhongBanID: department entries have no NguoiDungID.
        /// </summary>
        public Command DanhbaItem => new Command<ObjectNguoiDungPhongBanModel>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // Exceptions here are swallowed so that IsBusy is still reset afterwards.
            try
            {
                // obj is the shared entry object, so the tick also survives when the search is
                // cleared.
                obj.isCheck = !obj.isCheck;
                if (obj.isCheck)
                    dataSearch_Last_RollBack.Add(obj);
                else
                    dataSearch_Last_RollBack.Remove(dataSearch_Last_RollBack.Where(x => x.NguoiDungID == obj.NguoiDungID && x.PhongBanID == obj.PhongBanID).FirstOrDefault());
            }
            catch (Exception)
            {

            }

            IsBusy = false;
        });

        /// <summary>
        /// Returns the ticked list under "Model", plus text_damnhiem, to the page that opened this
        /// one; IsBusy is reset only after the back navigation completes.
        /// </summary>
        public Command GoCommand => new Command(async () =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var navigationParams = new NavigationParameters();
            navigationParams.Add("Model", dataSearch_Last_RollBack);
            navigationParams.Add("text_damnhiem", text_damnhiem);
            await NavigationService.GoBackAsync(navigationParams);
            IsBusy = false;
        });

        /// <summary>
        /// Works like an accordion: groups whose keyloai contains key flip their visibility, and
        /// every other group is closed. Passing one group's full label toggles that group and hides
        /// the other.
        /// </summary>
        public Command isVisibleGroupCommand => new Command<string>((key) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            foreach (var item in DanhbaGrouped)
            {
                if (item.keyloai.Contains(key))
                {
                    item.isVisible = !item.isVisible;
                    continue;
                }
                else
                {
                    item.isVisible = false;
                }
            }
            IsBusy = false;
        });


        public DanhSachNguoiDungViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            // Stays true until OnNavigatedTo finishes or fails.
            IsLoadingInit = true;
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it; the bindings see the loading flags
        /// change as each step completes.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                IsHaveData = false;
                // Recreated on each navigation, so ticks from an earlier visit are dropped unless
                // they come back in "Model".
                dataSearch_Last_RollBack = new List<ObjectNguoiDungPhongBanModel>();
                var DanhSachPhongBan = await App._connectAPI.ListPhongBan(App._appSetting.UserID.ToString(), App._appSetting.DonViID.ToString()); //lấy danh sách phòng ban
                var DanhSachNguoiDung = await App._connectAPI.GetDanhSachNguoiDung(App._appSetting.DonViID, App._appSetting.PhongBanID); // lấy danh sách người dùng

                ObservableCollection<NguoiDung_PhongBan_Model> _danhbaGrouped = new ObservableCollection<NguoiDung_PhongBan_Model>();
                if (DanhSachPhongBan?.Count > 0)
                {
                    // Departments are listed by TenDonVi.
                    DanhSachPhongBan = (DanhSachPhongBan.OrderBy(x => x.TenDonVi)).ToList();
                }
                foreach (var item in DanhSachPhongBan)
                {
                    // The group is created when the first department arrives and reused after
                    // that, so a run with no departments adds no department group.
                    var arr = _danhbaGrouped.Where(x => x.keyloai == "Phòng ban");
                    if (arr == null || arr.Count() <= 0)
                    {
                        _danhbaGrouped.Add(new NguoiDung_PhongBan_Model { keyloai = "Phòng ban", ObjectModel = new List<ObjectNguoiDungPhongBanModel>() });
                    }

                    _danhbaGrouped.Where(x => x.keyloai == "Phòng ban").FirstOrDefault().ObjectModel.Add(new ObjectNguoiDungPhongBanModel
                    {
                        TenNguoiDungOrPhongBan = item.TenDonVi,
                        NguoiDungID = item.NguoiDungID,
                        PhongBanID = item.PhongBanID
                    });
                }
                // Users are sorted by HoTen and placed in a second group added after the
                // department group.
                if (DanhSachNguoiDung?.Count > 0)
                {
                    DanhSachNguoiDung = (DanhSachNguoiDung.OrderBy(x => x.HoTen)).ToList();
                    foreach (var item in DanhSachNguoiDung)
                    {
                        var arr = _danhbaGrouped.Where(x => x.keyloai == "Người dùng");
                        if (arr == null || arr.Count() <= 0)
                        {
                            _danhbaGrouped.Add(new NguoiDung_PhongBan_Model { keyloai = "Người dùng", ObjectModel = new List<ObjectNguoiDungPhongBanModel>() });
                        }

                        _danhbaGrouped.Where(x => x.keyloai == "Người dùng").FirstOrDefault().ObjectModel.Add(new ObjectNguoiDungPhongBanModel
                        {
                            TenNguoiDungOrPhongBan = item.HoTen,
                            NguoiDungID = item.NguoiDungID,
                            PhongBanID = item.PhongBanID
                        });
                    }
                }


                // The incoming "Model" must be an ObservableCollection of
                // ObjectNguoiDungPhongBanModel for this cast to succeed. The selection list
                // becomes a copy of it, holding the incoming objects rather than the entries built
                // above.
                var Model = (ObservableCollection<ObjectNguoiDungPhongBanModel>)parameters["Model"];
                if (Model != null)
                {
                    try
                    {
                        dataSearch_Last_RollBack = new List<ObjectNguoiDungPhongBanModel>(Model);
                        foreach (var item in _danhbaGrouped)
                        {
                            foreach (var item_active in Model)
                            {
                                // A chosen user ticks only the first entry in a group that has the
                                // same NguoiDungID.
                                if (item_active.NguoiDungID != null && item.ObjectModel.Where(x => x.NguoiDungID == item_active.NguoiDungID).Count() > 0)
                                {
                                    item.ObjectModel.Where(x => x.NguoiDungID == item_active.NguoiDungID).FirstOrDefault().isCheck = true;
                                }

                                // A chosen department (no NguoiDungID) ticks the department entry
                                // with its PhongBanID.
                                if (item_active.NguoiDungID == null && item.ObjectModel.Where(x => x.NguoiDungID == null && x.PhongBanID == item_active.PhongBanID).Count() > 0)
                                {
                                    item.ObjectModel.Where(x => x.NguoiDungID == null && x.PhongBanID == item_active.PhongBanID).FirstOrDefault().isCheck = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                }

                // IsHaveData is set true only when no group was built, and false otherwise.
                if (_danhbaGrouped?.Count > 0)
                {
                    dataSearch_Last = new ObservableCollection<NguoiDung_PhongBan_Model>(_danhbaGrouped);
                    DanhbaGrouped = new ObservableCollection<NguoiDung_PhongBan_Model>(_danhbaGrouped);
                    IsHaveData = false;
                }
                else
                {
                    IsHaveData = true;
                }
                text_damnhiem = parameters["text_damnhiem"]?.ToString();
                IsLoadingInit = false;
            }
            catch (Exception)
            {
                IsLoadingInit = false;
                IsHaveData = false;
                System.Diagnostics.Debugger.Break();
            }

        }
    }
}
