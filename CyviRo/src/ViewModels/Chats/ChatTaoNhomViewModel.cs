/*
 * Builds a new chat group from the member directory. On first arrival it loads the directory into
 * dataAll, downloading it only while App.IsDanhBa is false and otherwise reading the local SQLite
 * copy, and it fetches unit and position lists in the background. When the user comes back from
 * the filter page, the unit ids in App.listSearches and position ids in App.listSearches_CV are
 * applied to dataAll to rebuild Items. Checking rows keeps ListItemSelected in step with Items,
 * matched by UserID, and GoSavedGroup sends the selected ids with the group name to the API before
 * opening the new group's chat.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Interfaces;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.Member;
using CyviRo.Models.SQLite.DanhBa;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    public class ChatTaoNhomViewModel : ViewModelBase
    {
        private string _txtTenNhom;
        private bool _isListUser;
        private bool _isShowAll;
        private bool _isSelectedAll;
        private ICommon _common;
        private ObservableCollection<DanhBaObject> _item;
        /// <summary>
        /// The full loaded directory. Search and filters always start from it rather than from
        /// Items, which holds only what is on screen.
        /// </summary>
        private ObservableCollection<DanhBaObject> dataAll = new ObservableCollection<DanhBaObject>();
        /// <summary>
        /// Holds lightweight copies of the checked rows, not the Items rows themselves. It is
        /// matched to Items by UserID only.
        /// </summary>
        private ObservableCollection<DanhBaObject> _itemSelected;

        /// <summary>
        /// Both lists are handed to the filter page by GoFilter. They stay null if the API never
        /// returns a non-empty list.
        /// </summary>
        private ObservableCollection<ListDonVi> _listDV;
        private ObservableCollection<ListChucVu> _listCV;

        public string txtTenNhom
        {
            get { return _txtTenNhom; }
            set
            {
                _txtTenNhom = value;
                OnPropertyChanged(nameof(txtTenNhom));
                // The page title follows the group name as it is typed.
                Title = _txtTenNhom;
            }
        }
        public ObservableCollection<DanhBaObject> Items
        {
            get { return _item; }
            set
            {
                _item = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        public ObservableCollection<DanhBaObject> ListItemSelected
        {
            get { return _itemSelected; }
            set
            {
                SetProperty(ref _itemSelected, value);
            }
        }
        public bool IsSelected_All
        {
            get { return _isSelectedAll; }
            set
            {
                _isSelectedAll = value;
                OnPropertyChanged(nameof(IsSelected_All));
            }
        }

        public bool IsListUser
        {
            get { return _isListUser; }
            set
            {
                _isListUser = value;
                OnPropertyChanged(nameof(IsListUser));
            }
        }
        public bool IsShowAll
        {
            get { return _isShowAll; }
            set
            {
                _isShowAll = value;
                OnPropertyChanged(nameof(IsShowAll));
            }
        }
        /// <summary>
        /// The signed-in user's id. That user's row can be checked, but it is never copied into
        /// ListItemSelected.
        /// </summary>
        private long IDCrrrent = App._appSetting.UserID;
        private IDanhBaSQLite danhbasqlite = new DanhBaSQLite();
        public ChatTaoNhomViewModel(INavigationService navigationService, ICommon common)
               : base(navigationService)
        {
            _common = common;
            // Created up front so the selection commands can add and remove without a null check.
            ListItemSelected = new ObservableCollection<DanhBaObject>();
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // getDanhBa is async void and is not awaited, so dataAll stays empty until it
                // finishes; a return navigation before then filters an empty directory.
                getDanhBa();
                // Clearing both search lists on a fresh page means a later return navigation
                // starts with no unit or position filter.
                Task.Run(() =>
                {
                    GetChucVu();
                    GetDonVi();
                    App.listSearches = new List<string>();
                    App.listSearches_CV = new List<string>();
                    return;
                });
            }
            else
            {
                // A return navigation, for example from the filter page, rebuilds Items from
                // dataAll. Unit and position ids are compared as strings against DonViId and
                // ChucVuID.
                Items = new ObservableCollection<DanhBaObject>();
                // tim theo don vi
                ObservableCollection<DanhBaObject> e = new ObservableCollection<DanhBaObject>();
                // tim theo chuc vu
                ObservableCollection<DanhBaObject> e2 = new ObservableCollection<DanhBaObject>();
                if (App.listSearches?.Count != 0)
                {
                    // Each unit id is matched separately, so a repeated id in App.listSearches
                    // adds the same member twice.
                    foreach (string item in App.listSearches)
                    {
                        foreach (var i in dataAll)
                        {
                            if (i.DonViId?.ToString() == item)
                            {
                                e.Add(i);
                            }
                        }
                    }
                }
                if (App.listSearches_CV?.Count != 0)
                {
                    // Position ids narrow the unit matches when units were selected; with no unit
                    // selected they are applied to the whole directory. For example, unit {5} and
                    // position {2} keep only members of unit 5 who hold position 2.
                    if (App.listSearches?.Count > 0)
                    {
                        foreach (string item in App.listSearches_CV)
                        {
                            foreach (var i in e)
                            {
                                if (i.ChucVuID?.ToString() == item)
                                {
                                    e2.Add(i);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (string item in App.listSearches_CV)
                        {
                            foreach (var i in dataAll)
                            {
                                if (i.ChucVuID?.ToString() == item)
                                {
                                    e2.Add(i);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When no position is selected, the unit matches are the result as they stand.
                    e2 = e;
                }

                // bao gom 2 truong hop
                if (App.listSearches?.Count == 0)
                {
                    if (App.listSearches_CV?.Count == 0)
                    {
                        dataAll?.OrderBy(x => x.FullName)?.ToList();
                        Items = new ObservableCollection<DanhBaObject>(dataAll);
                        IsShowAll = false;
                        return;
                    }
                }
                if (e2?.Count > 0)
                {
                    // IsShowAll is set true only here, when a filter produced at least one row.
                    // The rows are shown ordered by FullName.
                    var dsA = e2?.OrderBy(x => x.FullName)?.ToList();
                    Items = new ObservableCollection<DanhBaObject>(dsA);
                    IsShowAll = true;
                }
                else
                {
                    // A filter that matched nobody leaves an empty list.
                    Items = new ObservableCollection<DanhBaObject>();
                    IsShowAll = false;
                }
            }
        }
        /// <summary>
        /// App.IsDanhBa becomes true only after a non-empty download. Later visits skip the API and
        /// read straight from SQLite.
        /// </summary>
        private async void getDanhBa()
        {
            IsLoading = true;
            if (!App.IsDanhBa)
            {
                List<DanhBaObject> list_Data = await App._connectAPI.DownLoadDanhBa();
                if (list_Data != null && list_Data.Count > 0)
                {
                    foreach (DanhBaObject item in list_Data)
                    {
                        if (!string.IsNullOrEmpty(item?.FullName))
                        {
                            // Only one leading space is removed, so "  An" becomes " An".
                            if (item.FullName.IndexOf(" ") == 0)
                            {
                                item.FullName = item.FullName.Remove(0, 1);
                            }
                            // A relative image path such as "~/img/a.png" becomes Url_Web followed
                            // by "/img/a.png".
                            item.UrlImage = App._connectAPI.Url_Web + item.UrlImage?.Replace("~", "");
                            item.isVisible = false;
                        }
                    }
                    // The stored directory is cleared before the fresh list is saved.
                    danhbasqlite.DeleteAllAsync();
                    danhbasqlite.SaveItemAsync(list_Data);
                    App.IsDanhBa = true;
                }
            }
            // lay danh ba db
            Items = new ObservableCollection<DanhBaObject>((await danhbasqlite.GetItemsAsync())?.OrderBy(x => x.FullName)?.ToList());
            // dataAll shares this collection. Later assignments to Items create new collections
            // and leave dataAll holding the full list.
            dataAll = Items;
            IsLoading = false;
        }
        private async void GetDonVi()
        {
            // A null or empty result keeps any previous unit list.
            List<ListDonVi> list = await App._connectAPI.GetListdonVi();
            if (list != null && list.Count > 0)
            {
                _listDV = new ObservableCollection<ListDonVi>(list);
            }
        }
        private async void GetChucVu()
        {
            // A null or empty result keeps any previous position list.
            List<ListChucVu> list = await App._connectAPI.GetListChucVu();
            if (list != null && list.Count > 0)
            {
                _listCV = new ObservableCollection<ListChucVu>(list);
            }
        }
        /// <summary>
        /// Toggles select-all for the rows currently in Items only. Rows hidden by a search or
        /// filter are not touched.
        /// </summary>
        public Command GoCheckAll
        {
            get
            {
                return new Command(async () =>
                {
                    // IsBusy blocks re-entry while a toggle is in progress. It is reset at the end
                    // of the lambda.
                    if (IsBusy) return;
                    IsBusy = true;
                    _common.ShowLoading("Đang xử lý");
                    IsSelected_All = !IsSelected_All;
                    if (IsSelected_All)
                    {
                        if (ListItemSelected == null)
                        {
                            ListItemSelected = new ObservableCollection<DanhBaObject>();
                        }
                        // Rows that are already selected are not added again.
                        foreach (var item in Items)
                        {
                            item.IsSelected = true;
                            // The current user is skipped. The chip keeps only the last word of
                            // the name, so "Nguyen Van An" is shown as "An".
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
                        // The chip list is shown if it has any entries, including ones selected
                        // before this toggle.
                        if (ListItemSelected.Count > 0)
                        {
                            IsListUser = true;
                        }
                    }
                    else
                    {
                        foreach (var item in Items)
                        {
                            item.IsSelected = false;
                            // A row without a chip yields null, and ObservableCollection.Remove
                            // then returns false without changing the list.
                            var row = ListItemSelected.Where(x => x.UserID == item.UserID).FirstOrDefault();
                            ListItemSelected.Remove(row);
                        }
                        IsListUser = false;
                    }
                    _common.HideLoading();
                    IsBusy = false;
                });
            }
        }
        public Command CheckedItem
        {
            get
            {
                // Flips the tapped row and mirrors the change into ListItemSelected through
                // HandleSelectedPerson.
                return new Command<DanhBaObject>((item) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // On iOS the keyboard is dismissed before the row changes.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        DependencyService.Get<IHideKeyboard>().OnHide(true);
                    }
                    item.IsSelected = !item.IsSelected;
                    HandleSelectedPerson(item);
                    IsBusy = false;
                });
            }
        }

        public Command TimKiemCommand
        {
            get
            {
                // Filters dataAll by name, ignoring case and diacritics. Empty text shows the
                // whole directory again.
                return new Command<string>((string text) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    IsLoading = true;
                    // A search result is not a filter result, so IsShowAll is cleared.
                    IsShowAll = false;
                    if (!string.IsNullOrEmpty(text))
                    {
                        var keyword = App._common.RemoveUnicode(text.ToLower());
                        var ds = dataAll.Where(x => App._common.RemoveUnicode(x.FullName).ToLower().Contains(keyword))
                            .ToList();
                        Items = new ObservableCollection<DanhBaObject>(ds);
                    }
                    else
                    {
                        var data_ShowAll = dataAll;
                        Items = new ObservableCollection<DanhBaObject>(data_ShowAll);
                    }
                    IsLoading = false;
                    IsBusy = false;
                    // Only the unit filter ids are cleared, so a later return navigation
                    // re-applies just the position ids to dataAll.
                    App.listSearches = new List<string>();
                });
            }
        }

        public Command RemoveItem
        {
            get
            {
                // item is a chip from ListItemSelected. The matching row in Items is found by
                // UserID and unchecked.
                return new Command<DanhBaObject>((item) =>
                {
                    foreach (var itemspt in Items)
                    {
                        if (itemspt.UserID == item.UserID)
                        {
                            itemspt.IsSelected = false;
                        }
                    }
                    ListItemSelected.Remove(item);
                    if (ListItemSelected.Count == 0)
                    {
                        IsListUser = false;
                    }
                    // Removing any chip means not everything is selected, so select-all is
                    // cleared.
                    IsSelected_All = false;
                    var data_x = ListItemSelected;
                    // A new collection with the same contents is a different reference, so
                    // SetProperty raises a change and the bound chip list redraws.
                    ListItemSelected = new ObservableCollection<DanhBaObject>(data_x);
                });
            }
        }

        /// <summary>
        /// Expects item.IsSelected to already hold the new state. A checked row inserts a chip at
        /// the front; an unchecked row removes the first chip with the same UserID.
        /// </summary>
        private void HandleSelectedPerson(DanhBaObject item)
        {
            // Set true first and cleared below if the list ends up empty.
            IsListUser = true;
            if (item.UserID != IDCrrrent)
            {
                if (item.IsSelected)
                {
                    var titleName = item.FullName.Split().Last();
                    ListItemSelected.Insert(0, new DanhBaObject
                    {
                        FullName = titleName,
                        UserID = item.UserID,
                        UrlImage = item.UrlImage
                    });
                }
                else
                {
                    foreach (var user in ListItemSelected)
                    {
                        if (user.UserID == item.UserID)
                        {
                            ListItemSelected.Remove(user);
                            // The break stops the foreach after the removal, because continuing to
                            // enumerate a modified collection would throw.
                            break;
                        }
                    }
                    IsSelected_All = false;
                }
            }
            if (ListItemSelected.Count == 0)
            {
                IsListUser = false;
            }
            var data_x = ListItemSelected;
            // The list is reassigned as a new collection so the binding is notified.
            ListItemSelected = new ObservableCollection<DanhBaObject>(data_x);
        }
        public Command GoFilter
        {
            get
            {
                // Either list may be null if its fetch has not finished. Coming back from this
                // page takes the return branch of OnNavigatedTo.
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nav = new NavigationParameters();
                    nav.Add("ListDV", _listDV);
                    nav.Add("ListCV", _listCV);
                    await NavigationService.NavigateAsync(new Uri("/Chat_SearchDonVi_ChucVuView", UriKind.Relative), nav);
                    IsBusy = false;
                });
            }
        }
        public Command GoSavedGroup
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // With no connection the command returns without any message.
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            IsBusy = false;
                            return;
                        }
                        // Alerts here go through a fresh Common instance, which shadows the
                        // injected _common.
                        ICommon _common = new Common();
                        if (!IsBusy)
                        {
                            IsBusy = true;
                            int soluongNhom = ListItemSelected.Count();
                            if (string.IsNullOrEmpty(txtTenNhom))
                            {
                                _common.Alert("Thông báo", "Vui lòng nhập tên nhóm.", "Đồng ý");
                                IsBusy = false;
                                return;
                            }
                            if (soluongNhom == 0)
                            {
                                _common.Alert("Thông báo", "Vui lòng chọn ít nhất 1 thành viên.", "Đồng ý");
                                IsBusy = false;
                                return;
                            }
                            // Ids are joined with a trailing comma; for example, users 12 and 34
                            // give "12,34,". The count argument is the number of chips.
                            string listuser = "";
                            foreach (var item in ListItemSelected)
                            {
                                listuser += item.UserID.ToString() + ",";
                            }
                            resultDanhSachNhom result = await App._connectAPI.InsertGroupCaNhan(IDCrrrent, 0, 0, txtTenNhom, "App", "2", 0, soluongNhom, listuser);
                            // A null result stays on this page with no alert. On success, the
                            // group chat opens with the group name also used as FullName.
                            if (result != null)
                            {
                                // goto chat nhóm với thông tin trả về
                                NavigationParameters nav = new NavigationParameters();
                                LichSuModel data = new LichSuModel();
                                data.groupId = result.groupId;
                                data.groupName = result.groupName;
                                data.FullName = result.groupName;
                                data.groupCode = result.groupCode;
                                nav.Add("infoGroup", data);
                                await NavigationService.NavigateAsync(new Uri("/ChatNhomCaNhan", UriKind.Relative), nav);
                            }
                            IsBusy = false;
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        // IsBusy is reset before the exception is rethrown, so the button works
                        // again afterwards.
                        throw;
                    }
                });
            }
        }
    }
}
