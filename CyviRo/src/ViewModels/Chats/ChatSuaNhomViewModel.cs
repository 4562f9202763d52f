/*
 * Backs a page for editing the member list of a chat group: it loads the local contact book, marks
 * the group's current members, lets the user toggle people, search or filter by unit and position,
 * and then saves. On first arrival OnNavigatedTo stores the passed group and starts getDanhBa,
 * which fills Items and dataAll and then calls GetListData to build ListItemSelected; unit and
 * position lists load in the background for the filter page. Items is what the list shows, dataAll
 * keeps the full sorted contact book, and ListItemSelected holds the chosen members. The toggle
 * commands keep each IsSelected flag on Items in step with the entries in ListItemSelected. On
 * return from the filter page, the ids left in App.listSearches and App.listSearches_CV rebuild
 * Items, and GoSavedGroup sends the selected ids and navigates back with the updated group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Connectivity;
using Prism.Mvvm;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Interfaces;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.Member;
using CyviRo.Models.SQLite.DanhBa;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    public class ChatSuaNhomViewModel : ViewModelBase
    {
        #region Khai báo biến
        /// <summary>
        /// Captured once when the view model is built. Every command compares against it so the
        /// signed-in user is never put in the selected-member list.
        /// </summary>
        long IDCrrrent = App._appSetting.UserID;
        ICommon _common = new Common();
        IDanhBaSQLite danhbasqlite = new DanhBaSQLite();

        /// <summary>
        /// The group passed in on first navigation. Its groupCode picks the save API, and its
        /// groupId picks which members GetListData marks.
        /// </summary>
        private resultDanhSachNhom _infoGroup;
        private bool _isListUser;
        private bool _isShowAll;
        bool _isCongViec;
        private bool _isSelectedAll;
        public resultDanhSachNhom infoGroup { get => _infoGroup; set { _infoGroup = value; OnPropertyChanged("infoGroup"); } }
        ObservableCollection<DanhBaObject> _item;
        public ObservableCollection<DanhBaObject> Items { get => _item; set { _item = value; OnPropertyChanged("Items"); } }

        ObservableCollection<DanhBaObject> _itemSelected;
        public ObservableCollection<DanhBaObject> ListItemSelected { get => _itemSelected; set { _itemSelected = value; OnPropertyChanged("ListItemSelected"); } }

        public bool IsGroupCongViec { get => _isCongViec; set { _isCongViec = value; OnPropertyChanged("IsGroupCongViec"); } }

        /// <summary>
        /// Saves the member list. With no connection it returns silently, before the loading
        /// indicator is shown.
        /// </summary>
        public ICommand GoSavedGroup => new Command(async () =>
        {
            if (!CrossConnectivity.Current.IsConnected)
                return;
            ICommon _common = new Common();
            try
            {
                _common.ShowLoading("Đang xử lý");
                // ListItemSelected stays null until GetListData has finished. A tap before then
                // throws here and lands in the catch, which only hides the loading indicator.
                var count = ListItemSelected.Count();
                // For groupCode "2" the name is sent with the save, so an empty name is rejected
                // before the member count is checked.
                if (infoGroup.groupCode == "2" && string.IsNullOrEmpty(infoGroup.groupName))
                {
                    _common.Alert("Thông báo", "Vui lòng nhập tên nhóm.", "Đồng ý");
                    IsBusy = false;
                    _common.HideLoading();
                    return;
                }
                if (count == 0)
                {
                    _common.Alert("Thông báo", "Vui lòng chọn ít nhất 1 thành viên.", "Đồng ý");
                    IsBusy = false;
                    _common.HideLoading();
                    return;
                }
                else
                {
                    // Builds a comma-separated id list that keeps a trailing comma. For example,
                    // users 5 and 9 give "5,9,".
                    string list_userid = "";
                    foreach (var item in ListItemSelected)
                    {
                        list_userid = list_userid + item.UserID.ToString() + ",";
                    }

                    resultDanhSachNhom data = new resultDanhSachNhom();
                    // Code "2" groups are saved through InsertGroupCaNhan, which also sends the
                    // name and the "App" source. Every other code goes through EditGroupCongViec,
                    // which sends only the id list and count.
                    if (infoGroup.groupCode == "2")
                        data = await App._connectAPI.InsertGroupCaNhan(IDCrrrent, 0, infoGroup.groupId, infoGroup.groupName, "App", infoGroup.groupCode, 0, count, list_userid);
                    else
                        data = await App._connectAPI.EditGroupCongViec(IDCrrrent, 0, infoGroup.groupId, count, list_userid);
                    // A null result counts as a failed save. The page stays open and an error
                    // toast is shown.
                    if (data != null)
                    {
                        NavigationParameters param = new NavigationParameters();
                        // Packs the saved group into a LichSuModel that is handed back to the
                        // previous page under the "infoGroup" key.
                        LichSuModel item = new LichSuModel();
                        item.FlagIDGroup = data.ID;
                        item.groupId = data.groupId;
                        item.groupName = data.groupName;
                        item.groupCode = data.groupCode;                        
                        if (data.groupCode == "2")
                        {
                            // Only code "2" groups have a user-chosen name, so only those update
                            // the stored history name. Other codes take their display name from
                            // GetNameGroupCongViec.
                            await App._historySQLite.UpdateGroupName(item.groupId, data.groupName);
                            item.FullName = data.groupName;
                        }
                        else
                        {
                            item.FullName = App._common.GetNameGroupCongViec(item.groupCode);
                        }

                        param.Add("infoGroup", item);
                        // The success toast is shown after GoBackAsync completes, so it appears
                        // over the previous page.
                        await NavigationService.GoBackAsync(param);
                        _common.HideLoading();
                        _common.Toast("Đã cập nhật danh sách thành viên!", 2000, 3, "", "");
                    }
                    else
                    {
                        _common.HideLoading();
                        _common.Toast("Đã có lỗi xảy ra. Vui lòng thử lại!", 2000, 3, "style", "background");
                    }
                }
            }
            catch (Exception ex)
            { _common.HideLoading(); }
        });

        public bool IsListUser { get => _isListUser; set { _isListUser = value; OnPropertyChanged("IsListUser"); } }
        public bool IsSelected_All { get => _isSelectedAll; set { _isSelectedAll = value; OnPropertyChanged("IsSelected_All"); } }

        public bool IsShowAll { get => _isShowAll; set { _isShowAll = value; OnPropertyChanged("IsShowAll"); } }

        /// <summary>
        /// The full contact book sorted by FullName. getDanhBa points it at the same collection
        /// instance as Items, so IsSelected flags set through Items also show here. Search and
        /// filters read from it and only replace Items.
        /// </summary>
        ObservableCollection<DanhBaObject> dataAll;
        #endregion
        public ChatSuaNhomViewModel(INavigationService navigationService)
            : base(navigationService)
        {

        }

        /// <summary>
        /// A New navigation sets the page up from scratch. Any other mode, such as coming back from
        /// the filter page, applies the unit and position ids that page left in App.listSearches
        /// and App.listSearches_CV.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                if (parameters.ContainsKey("infoGroup"))
                {
                    infoGroup = (resultDanhSachNhom)parameters["infoGroup"];
                    Title = infoGroup.groupName;
                    // A positive ID means IsGroupCongViec is false; zero or negative means true.
                    if (infoGroup.ID > 0)
                        IsGroupCongViec = false;
                    else
                        IsGroupCongViec = true;

                    // getDanhBa is not awaited, so the contact list and members arrive after this
                    // method returns.
                    getDanhBa();
                    // The filter lists load off the calling thread. The shared filter id lists are
                    // reset here, so the first return from the filter page starts from a clean
                    // state.
                    Task.Run(() =>
                    {
                        GetChucVu();
                        GetDonVi();
                        App.listSearches = new List<string>();
                        App.listSearches_CV = new List<string>();
                    });
                }
            }
            else
            {
                // Ids are stored as strings, so matching compares each person's DonViId or
                // ChucVuID through ToString. For example, App.listSearches {"3"} keeps everyone
                // whose DonViId is 3.
                Items = new ObservableCollection<DanhBaObject>();
                ObservableCollection<DanhBaObject> donvi = new ObservableCollection<DanhBaObject>();
                ObservableCollection<DanhBaObject> chucvu = new ObservableCollection<DanhBaObject>();
                if (App.listSearches?.Count != 0)
                {
                    foreach (var item in App.listSearches)
                    {
                        foreach (var item2 in dataAll)
                        {
                            if (item2.DonViId.ToString() == item)
                            {
                                donvi.Add(item2);
                            }
                        }
                    }
                }

                // The position filter narrows the unit matches when units were selected;
                // otherwise it searches the whole contact book. With no position filter, the unit
                // matches are used as they stand.
                if (App.listSearches_CV?.Count != 0)
                {
                    if (App.listSearches?.Count > 0)
                    {
                        foreach (var item3 in App.listSearches_CV)
                        {
                            foreach (var item4 in donvi)
                            {
                                if (item4.ChucVuID.ToString() == item3)
                                {
                                    chucvu.Add(item4);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var item3 in App.listSearches_CV)
                        {
                            foreach (var item4 in dataAll)
                            {
                                if (item4.ChucVuID.ToString() == item3)
                                {
                                    chucvu.Add(item4);
                                }
                            }
                        }
                    }
                }
                else
                {
                    chucvu = donvi;
                }
                // With both filter lists empty, the whole sorted contact book is shown again and
                // IsShowAll is turned off.
                if (App.listSearches?.Count == 0)
                {
                    if (App.listSearches_CV?.Count == 0)
                    {
                        var data = dataAll?.OrderBy(x => x.FullName).ToList();
                        Items = new ObservableCollection<DanhBaObject>(data);
                        IsShowAll = false;
                        return;
                    }
                }
                // IsShowAll is true only when a filter produced at least one match. With no match
                // the list is shown empty.
                if (chucvu?.Count > 0)
                {
                    var data = chucvu?.OrderBy(x => x.FullName).ToList();
                    Items = new ObservableCollection<DanhBaObject>(data);
                    IsShowAll = true;
                }
                else
                {
                    Items = new ObservableCollection<DanhBaObject>();
                    IsShowAll = false;
                }
            }
        }

        ObservableCollection<ListDonVi> _listDV;
        ObservableCollection<ListChucVu> _listCV;
        /// <summary>
        /// Leaves _listDV unchanged when the API returns null or an empty list. The field stays
        /// null until the call completes, and GoFilter passes whatever is there.
        /// </summary>
        async private void GetDonVi()
        {
            var lst = await App._connectAPI.GetListdonVi();
            if (lst != null && lst.Count > 0)
                _listDV = new ObservableCollection<ListDonVi>(lst);
        }
        async private void GetChucVu()
        {
            // Asks for the "DM_CHUCVU" list scoped to the signed-in user's DonViID.
            var listCV = await App._connectAPI.GetListChucVu("DM_CHUCVU", App._appSetting.DonViID.ToString(), null);
            if (listCV != null && listCV.Count > 0)
                _listCV = new ObservableCollection<ListChucVu>(listCV);
        }

        /// <summary>
        /// Name search over dataAll. Both the keyword and each FullName go through RemoveUnicode
        /// and lower-casing, and a person matches when the keyword is a substring of the name. An
        /// empty text restores the whole contact book.
        /// </summary>
        public Command TimKiemCommand => new Command<string>((text) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            IsLoading = true;
            IsShowAll = false;
            if (!string.IsNullOrEmpty(text))
            {
                var keyword = _common.RemoveUnicode(text?.ToLower());
                var data = dataAll.Where(x => _common.RemoveUnicode(x.FullName).ToLower().Contains(keyword)).ToList();
                Items = new ObservableCollection<DanhBaObject>(data);
            }
            else
            {
                var data = dataAll;
                Items = new ObservableCollection<DanhBaObject>(data);
            }
            IsLoading = false;
            IsBusy = false;
            // Clears only the unit filter ids. The position ids in App.listSearches_CV are left as
            // they are.
            App.listSearches = new List<string>();
        });
        /// <summary>
        /// Toggles one person from the main list and passes the new state to HandleSelectedPerson.
        /// On iOS the keyboard is hidden first.
        /// </summary>
        public Command CheckedItem => new Command<DanhBaObject>((item) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IHideKeyboard>().OnHide(true);
            }
            item.IsSelected = !item.IsSelected;
            HandleSelectedPerson(item);
            IsBusy = false;
        });

        /// <summary>
        /// Items and dataAll are set to the same sorted collection before GetListData runs, so the
        /// member marks it sets reach both. If the query returns null, building the collection
        /// throws and the catch breaks into the debugger.
        /// </summary>
        async void getDanhBa()
        {
            try
            {
                IsLoading = true;
                List<DanhBaObject> result = await danhbasqlite.GetItemsAsync();
                var lstDanhBa = result?.OrderBy(x => x.FullName).ToList();
                Items = new ObservableCollection<DanhBaObject>(lstDanhBa);
                dataAll = Items;
                GetListData(infoGroup.groupId);
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Builds ListItemSelected from the group's current members, skipping the signed-in user,
        /// and sets IsSelected on the matching contacts in Items.
        /// </summary>
        async void GetListData(long groupId)
        {
            try
            {
                var info = await App._connectAPI.GetListUserByGroupId_ListUser(IDCrrrent, 0, groupId);
                if (info != null)
                {
                    ObservableCollection<DanhBaObject> list = new ObservableCollection<DanhBaObject>();
                    foreach (var item in info)
                    {
                        DanhBaObject obj = new DanhBaObject();
                        if (item.userID != IDCrrrent)
                        {
                            // Chips show only the last whitespace-separated word of the name. For
                            // example, "A B C" becomes "C". The same shortening is used by the
                            // toggle and select-all paths.
                            item.FullName = item.FullName.Split().Last();
                            item.Avatar = App._connectAPI.Url_Web + item.Avatar;
                            foreach (var itemS in Items)
                            {
                                if (itemS.UserID == item.userID)
                                {
                                    itemS.IsSelected = true;
                                }
                            }
                            obj.UrlImage = item.Avatar;
                            obj.FullName = item.FullName;
                            // The id goes through a string round trip into an int. A value outside
                            // the int range throws, and the catch clears IsLoading.
                            obj.UserID = int.Parse(item.userID.ToString());
                            list.Add(obj);
                        }
                    }
                    // IsListUser turns true only when at least one member remains after skipping
                    // the signed-in user.
                    ListItemSelected = new ObservableCollection<DanhBaObject>(list);
                    if (ListItemSelected.Count > 0)
                        IsListUser = true;
                }
                else
                {
                    ListItemSelected = new ObservableCollection<DanhBaObject>();
                    IsListUser = false;
                }
                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Removes a chip from the selected-member strip and clears the matching checkbox in Items
        /// by UserID. Select-all is switched off because the set is no longer complete.
        /// </summary>
        public Command RemoveItem => new Command<DanhBaObject>((item) =>
        {
            try
            {
                foreach (var i in Items)
                {
                    if (i.UserID == item.UserID)
                    {
                        i.IsSelected = false;
                    }
                }
                ListItemSelected.Remove(item);
                if (ListItemSelected.Count == 0)
                {
                    IsListUser = false;
                }
                IsSelected_All = false;
                var data = ListItemSelected;
                // Assigning a new collection raises the ListItemSelected property change, so
                // bindings read the list again.
                ListItemSelected = new ObservableCollection<DanhBaObject>(data);
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        });

        /// <summary>
        /// Keeps ListItemSelected in step with one person's new IsSelected value. Entries are added
        /// at the front, and removal looks them up by UserID.
        /// </summary>
        void HandleSelectedPerson(DanhBaObject item)
        {
            try
            {
                IsListUser = true;

                // The signed-in user's checkbox can flip, but no entry is ever added or removed
                // for them.
                if (item.UserID != IDCrrrent)
                {
                    if (item.IsSelected == true)
                    {
                        var FullName = item.FullName?.Split().Last();
                        ListItemSelected.Insert(0, new DanhBaObject { FullName = FullName, UserID = item.UserID, UrlImage = item.UrlImage });
                    }
                    else
                    {
                        foreach (var i in ListItemSelected)
                        {
                            if (i.UserID == item.UserID)
                            {
                                ListItemSelected.Remove(i);
                                // The break is needed because changing the collection inside its
                                // own foreach would throw on the next step.
                                break;
                            }
                        }
                        IsSelected_All = false;
                    }
                }
                // IsListUser was set true at the start. It is only turned back off here, once the
                // list is seen to be empty.
                if (ListItemSelected.Count == 0)
                {
                    IsListUser = false;
                }
                var data = ListItemSelected;
                ListItemSelected = new ObservableCollection<DanhBaObject>(data);
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }

        #region Chọn tất cả thành viên
        /// <summary>
        /// Toggles select-all over the visible Items only, so with a filter active it affects just
        /// the filtered people. Selecting adds entries only for people not already there.
        /// Deselecting removes each visible person's entry.
        /// </summary>
        public Command GoCheckAll => new Command(async () =>
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                _common.ShowLoading("Đang xử lý");
                IsSelected_All = !IsSelected_All;
                if (IsSelected_All)
                {
                    if (ListItemSelected == null)
                    {
                        ListItemSelected = new ObservableCollection<DanhBaObject>();
                    }
                    // The signed-in user's checkbox is set too, but no entry is added for them.
                    foreach (var item in Items)
                    {
                        item.IsSelected = true;
                        if (item.UserID != IDCrrrent && !ListItemSelected.Any(x => x.UserID == item.UserID))
                        {
                            ListItemSelected.Add(new DanhBaObject
                            {
                                UrlImage = item.UrlImage,
                                FullName = item.FullName.Split().Last(),
                                UserID = item.UserID
                            });
                        }
                    }
                    if (ListItemSelected.Count > 0)
                        IsListUser = true;
                }
                else
                {
                    foreach (var item in Items)
                    {
                        item.IsSelected = false;
                        // When a visible person has no entry, FirstOrDefault gives null and Remove
                        // returns false, so the list stays the same.
                        var itemDelete = ListItemSelected.Where(x => x.UserID == item.UserID).FirstOrDefault();
                        ListItemSelected.Remove(itemDelete);
                    }
                    IsListUser = false;
                }
                _common.HideLoading();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                _common.HideLoading();
                IsBusy = false;
                Debugger.Break();
            }
        });
        #endregion

        #region Go to Filter
        /// <summary>
        /// Opens the unit/position filter page with the lists loaded earlier. The ids chosen there
        /// come back through App.listSearches and App.listSearches_CV into the non-New branch of
        /// OnNavigatedTo.
        /// </summary>
        public Command GoFilter => new Command(async () =>
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;

                NavigationParameters navigation = new NavigationParameters();
                navigation.Add("ListDV", _listDV);
                navigation.Add("ListCV", _listCV);
                await NavigationService.NavigateAsync(new Uri("/Chat_SearchDonVi_ChucVuView", System.UriKind.Relative), navigation);
                // IsBusy is cleared only after NavigateAsync completes, which blocks repeat taps
                // while the page opens.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                _common.HideLoading();
                Debugger.Break();
            }
        });
        #endregion
    }
}
