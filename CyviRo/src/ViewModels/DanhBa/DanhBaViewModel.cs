/*
 * Loads a contact directory and groups its entries by NameSort into DanhbaGrouped for the view. It
 * lets the user search by name, filter by department and position IDs chosen on another page, and
 * act on a tapped entry by call, SMS, email or chat. Entries come from the remote API when
 * App.IsDanhBa is false, and otherwise from the local SQLite store. _datanotgroup holds the flat
 * list and dataAll holds the full grouping, and searches and filters rebuild DanhbaGrouped from
 * these two. IsBusy guards each command against a second run while one is still in progress.
 */
using Acr.UserDialogs;
using Plugin.Settings;
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.Setting;
using CyviRo.Models.Member;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.Views.DanhBa;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
namespace CyviRo.ViewModels.DanhBa
{
    /// <summary>
    /// Implements Prism.IActiveAware, so IsActive turning true is what starts the first load of the
    /// directory.
    /// </summary>
    public class DanhBaViewModel : ViewModelBase, Prism.IActiveAware
    {
        #region [Private Prop]
        private readonly IDanhBaSQLite _danhBaSQLite;
        private readonly ICommon _common;
        private bool _isRefresh = true;
        private ObservableCollection<ListDonVi> _listDV;
        private ObservableCollection<ListChucVu> _listCV;
        /// <summary>
        /// Full grouping saved by InitData. When it is null or empty, the directory counts as not
        /// loaded yet. Clearing the search restores the list from it.
        /// </summary>
        List<Grouping<string, DanhBaObject>> dataAll = null;
        /// <summary>
        /// Flat entry list from the API or SQLite. The text search and the department and position
        /// filters all read from it.
        /// </summary>
        private List<DanhBaObject> _datanotgroup;
        /// <summary>
        /// Entry last tapped through DanhbaItem. ExpandableAsync acts on it, so a tap must come
        /// before any action.
        /// </summary>
        private DanhBaObject _danhbaItem;
        #endregion

        #region [Property Page]
        public bool IsRefresh
        {
            get { return _isRefresh; }
            set { SetProperty(ref _isRefresh, value); }
        }
        /// <summary>
        /// Last non-empty search text. A manual refresh clears it.
        /// </summary>
        private string SearchForce { get; set; }

        private ObservableCollection<Grouping<string, DanhBaObject>> _danhbaGrouped;
        public ObservableCollection<Grouping<string, DanhBaObject>> DanhbaGrouped
        {
            get => _danhbaGrouped;
            set => SetProperty(ref _danhbaGrouped, value);
        }
        private bool _isActive;
        public event EventHandler IsActiveChanged;

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, () => RaiseIsActiveChanged()); }
        }
        /// <summary>
        /// Raises the event, then loads only when becoming active with no grouping yet. Switching
        /// back to the page after a successful load does not download again.
        /// </summary>
        protected virtual void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            if (IsActive == true)
            {
                if (dataAll == null || dataAll?.Count == 0)
                {
                    DownLoadDanhBa();
                    // Department and position lists are fetched off the UI thread because only the
                    // filter page needs them.
                    Task.Run(() =>
                    {
                        GetChucVu();
                        GetDonVi();
                        // Resets filter selections to empty lists. OnNavigatedTo then sees both
                        // counts as zero and shows the whole directory.
                        App.listSearches = new List<string>();
                        App.listSearches_CV = new List<string>();
                    });
                }
            }
        }

        public Command ExpandableCommand
        {
            get => new Command<string>(ExpandableAsync);
        }
        /// <summary>
        /// The loai value chooses the action: "call", "sms", "email" or "chat". Any other value
        /// does nothing but still sets and clears IsBusy.
        /// </summary>
        private async void ExpandableAsync(string loai)
        {
            if (IsBusy) { return; }
            IsBusy = true;
            if (loai == "call")
            {
                Device.OpenUri(new Uri(string.Format("tel:{0}", _danhbaItem.SoDienThoai)));
            }
            else if (loai == "sms")
            {
                int a = 0;
                // SMS opens only when the number parses as an int. For example, "0912345678"
                // passes, while "091-234" or "+84912" shows the toast. Any digit string above
                // 2147483647 also fails.
                var isNumber = int.TryParse(_danhbaItem.SoDienThoai, out a);
                if (isNumber == false)
                {
                    _common.Toast("Số điện thoại không đúng", 2000, 3, "style", "background");
                }
                else
                {
                    Device.OpenUri(new Uri(string.Format("sms:{0}", _danhbaItem.SoDienThoai)));
                }
            }
            else if (loai == "email")
            {
                Device.OpenUri(new Uri(string.Format("mailto:{0}", _danhbaItem.Email)));
            }
            else if (loai == "chat")
            {
                long senderId = Convert.ToInt64(_danhbaItem.UserID);
                // Chat navigation is skipped when the tapped entry is the signed-in user, since
                // the IDs are equal.
                if (App._appSetting.UserID != senderId)
                {
                    LichSuModel lichSuChat = new LichSuModel();
                    lichSuChat.Avatar = _danhbaItem.UrlImage;
                    lichSuChat.FullName = _danhbaItem.FullName;
                    lichSuChat.senderid = senderId;
                    NavigationParameters param = new NavigationParameters();
                    param.Add("infoUser", lichSuChat);
                    await NavigationService.NavigateAsync(new Uri($"/ChatingPrivatedView", UriKind.Relative), param);
                }
            }
            IsBusy = false;
        }
        /// <summary>
        /// Toggles the tapped entry's detail row and hides every other entry's row. Tapping the
        /// same entry twice collapses it, and at most the tapped entry stays expanded.
        /// </summary>
        public Command DanhbaItem => new Command<DanhBaObject>((obj) =>
        {
            if (IsBusy) { return; }
            IsBusy = true;
            _danhbaItem = obj;
            foreach (var itemData in DanhbaGrouped)
            {
                foreach (var item in itemData.DanhBas)
                {
                    if (item.UserID == obj.UserID)
                        item.isVisible = !item.isVisible;
                    else item.isVisible = false;
                }
            }
            IsBusy = false;
        });

        public ICommand TimKiemCommand => new Command<string>((value) => CarryOutSearch(value));
        /// <summary>
        /// Rebuilds DanhbaGrouped from a name match. IsHaveData is the empty-state flag: true means
        /// nothing to show. Any exception lands in that empty state with the busy flags cleared.
        /// </summary>
        private void CarryOutSearch(string value)
        {
            try
            {
                if (IsBusy) { return; }
                IsBusy = true; IsLoading = true;
                if (!string.IsNullOrEmpty(value))
                {
                    SearchForce = value;
                    // The keyword and each FullName both go through RemoveUnicode and ToLower, so
                    // they are compared in the same form.
                    var keyword = _common.RemoveUnicode(SearchForce.ToLower());
                    // Entries without a FullName are compared as an empty string. They match only
                    // when the keyword itself is empty.
                    var data = _datanotgroup.Where(x => !string.IsNullOrEmpty(x.FullName) ? _common.RemoveUnicode(x.FullName).ToLower().Contains(keyword) : (x.FullName ?? string.Empty).ToLower().Contains(keyword));
                    if (data != null && data.Count() > 0)
                    {
                        // Sorting by FullName before grouping keeps names ordered inside each
                        // NameSort group. Groups appear in the order their first sorted member is
                        // met.
                        var lstGroup = from danhba in data.OrderBy(danhba => danhba.FullName)
                                       group danhba by danhba.NameSort into danhbaGroup
                                       select new Grouping<string, DanhBaObject>(danhbaGroup.Key, danhbaGroup);
                        DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(lstGroup);
                        IsHaveData = false;
                    }
                    else
                    {
                        DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>();
                        IsHaveData = true;
                    }
                }
                else
                {
                    // An empty search shows the saved full grouping again. If dataAll is still
                    // null, the constructor throws and the catch shows the empty state.
                    DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(dataAll);
                    IsHaveData = false;
                }
                IsLoading = false;
                IsBusy = false;
            }
            catch (Exception)
            {
                IsHaveData = true;
                IsLoading = false;
                IsBusy = false;
            }
        }

        public Command CapNhatCommand
        {
            // DownLoadDanhBa reads App.IsDanhBa before its first await, so it sees false and takes
            // the API path. This holds even though the flag is set back to true right after the
            // call.
            get => new Command(() =>
            {
                if (IsBusy) { return; }
                IsBusy = true;
                IsRefresh = false;
                App.IsDanhBa = false;
                SearchForce = null;
                // Clearing the list before reloading stops stale entries from showing while the
                // download runs.
                DanhbaGrouped = null;
                DownLoadDanhBa();
                App.IsDanhBa = true;
                IsRefresh = true;
                IsBusy = false;
            });
        }

        public Command GoFilter
        {
            // Passes the department and position lists to the filter page. Either can still be
            // null if its fetch has not finished or returned nothing.
            get => new Command(async () =>
            {
                if (IsBusy) { return; }
                IsBusy = true;
                var param = new NavigationParameters();
                param.Add("ListDV", _listDV);
                param.Add("ListCV", _listCV);
                await NavigationService.NavigateAsync(new Uri($"/Chat_SearchDonVi_ChucVuView", UriKind.Relative), param);
                IsBusy = false;
            });
        }
        #endregion

        #region Constructor
        public DanhBaViewModel(
            INavigationService navigationService,
            IDanhBaSQLite danhBaSQLite,
            ICommon common)
            : base(navigationService)
        {
            _danhBaSQLite = danhBaSQLite;
            _common = common;
            IsHaveData = false;

            // Subscribes with an empty sender key. Destroy removes the same key, so the two must
            // stay matched.
            MessagingCenter.Subscribe<string>("", "LoadDanhBa", (value) =>
            {
                Task.Run(() =>
                {

                });
            });
        }
        #endregion

        #region [Event]
        /// <summary>
        /// Filtering runs only on back navigation, that is, on returning from the filter page.
        /// App.listSearches holds selected department IDs and App.listSearches_CV holds position
        /// IDs, both compared as strings against the entries' IDs.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                try
                {
                    DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>();
                    ObservableCollection<DanhBaObject> listDonvi = new ObservableCollection<DanhBaObject>();
                    ObservableCollection<DanhBaObject> totalTempCV = new ObservableCollection<DanhBaObject>();
                    // Collects every entry whose PhongBanID matches a selected department. An
                    // entry is added once for each matching selection.
                    if (App.listSearches?.Count != 0)
                    {
                        foreach (var phongban in App.listSearches)
                        {
                            foreach (var danhba in _datanotgroup)
                            {
                                if (danhba.PhongBanID?.ToString() == phongban)
                                {
                                    listDonvi.Add(danhba);
                                }
                            }
                        }
                    }
                    // For example, departments {"3"} and positions {"7"} keep only entries in
                    // department 3 whose position is 7. Positions {"7"} alone keep position 7
                    // across the whole directory.
                    if (App.listSearches_CV?.Count != 0)
                    {
                        // Position filtering narrows the department result when departments were
                        // selected; otherwise positions are matched against the whole directory.
                        if (App.listSearches?.Count > 0)
                        {
                            foreach (var chucvu in App.listSearches_CV)
                            {
                                foreach (var item in listDonvi)
                                {
                                    if (item.ChucVuID?.ToString() == chucvu)
                                    {
                                        totalTempCV.Add(item);
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (var chucvu in App.listSearches_CV)
                            {
                                foreach (var danhba in _datanotgroup)
                                {
                                    if (danhba.ChucVuID?.ToString() == chucvu)
                                    {
                                        totalTempCV.Add(danhba);
                                    }
                                }
                            }
                        }
                    }
                    else totalTempCV = listDonvi;
                    // With both selections empty, the whole flat list is regrouped. Unlike
                    // InitData, entries with a null NameSort are not excluded here.
                    if (App.listSearches?.Count == 0 && App.listSearches_CV?.Count == 0)
                    {
                        var listGroup = from danhba in _datanotgroup.OrderBy(danhba => danhba.FullName)
                                        group danhba by danhba.NameSort into danhbaGroup
                                        select new Grouping<string, DanhBaObject>(danhbaGroup.Key, danhbaGroup);
                        DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(listGroup);
                        // Hands the first group to the view's static GorollDanhBa. That group is
                        // null when the list is empty.
                        DanhBaView.GorollDanhBa(DanhbaGrouped.FirstOrDefault(), new EventArgs());
                        IsHaveData = false;
                    }
                    else if (totalTempCV?.Count > 0)
                    {
                        var listGroup = from danhba in totalTempCV.OrderBy(danhba => danhba.FullName)
                                        group danhba by danhba.NameSort into danhbaGroup
                                        select new Grouping<string, DanhBaObject>(danhbaGroup.Key, danhbaGroup);
                        DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(listGroup);
                        DanhBaView.GorollDanhBa(DanhbaGrouped.FirstOrDefault(), new EventArgs());
                        IsHaveData = false;
                    }
                    else
                    {
                        // Selections were made but nothing matched, so an empty list is shown with
                        // IsHaveData set.
                        DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>();
                        IsHaveData = true;
                    }

                }
                catch (Exception)
                {
                    Debugger.Break();
                }
            }
        }
        public override void Destroy()
        {
            base.Destroy();
            // Removes the "LoadDanhBa" subscription added in the constructor.
            MessagingCenter.Unsubscribe<string>("", "LoadDanhBa");
        }
        /// <summary>
        /// Keeps the previous list when the API returns null or an empty list.
        /// </summary>
        private async void GetDonVi()
        {
            var data = await App._connectAPI.GetListdonVi();
            if (data != null && data.Count > 0)
            {
                _listDV = new ObservableCollection<ListDonVi>(data);
            }
        }
        private async void GetChucVu()
        {
            var data = await App._connectAPI.GetListChucVu();
            if (data != null && data.Count > 0)
            {
                _listCV = new ObservableCollection<ListChucVu>(data);
            }
        }

        /// <summary>
        /// API path: each named entry is normalised, then the local store is replaced with the
        /// result and App.IsDanhBa is set so later loads read SQLite. An empty API result, or a
        /// flag already set, falls back to the local store through GetInfoUser. On success InitData
        /// clears IsLoading, and on an exception the catch clears it.
        /// </summary>
        private async void DownLoadDanhBa()
        {
            try
            {
                IsLoading = true;
                if (App.IsDanhBa == false)
                {
                    var listData = await App._connectAPI.DownLoadDanhBa();
                    if (listData != null && listData.Count > 0)
                    {
                        foreach (var item in listData)
                        {
                            if (!string.IsNullOrEmpty(item.FullName))
                            {
                                item.SoDienThoai = item.SDT;
                                // Only one leading space is removed. For example, " Lan" becomes
                                // "Lan", but "  Lan" becomes " Lan".
                                if (item.FullName.IndexOf(" ") == 0)
                                    item.FullName = item.FullName.Remove(0, 1);
                                // Relative image paths get the web base prepended after "~" is
                                // stripped. For example, "~/Upload/a.jpg" becomes Url_Web +
                                // "/Upload/a.jpg". Every value other than "profile.png" gets the
                                // prefix.
                                if (item.UrlImage != "profile.png")
                                {
                                    item.UrlImage = App._connectAPI.Url_Web + item.UrlImage?.Replace("~", "");
                                }
                                item.isVisible = false;
                            }
                        }
                        _danhBaSQLite.DeleteAllAsync();
                        _danhBaSQLite.SaveItemAsync(listData);
                        // Sets the flat list first, so search and filters have data by the time
                        // InitData publishes the grouping.
                        _datanotgroup = listData;
                        App.IsDanhBa = true;
                        InitData(listData);
                    }
                    else
                    {
                        GetInfoUser();
                    }
                }
                else
                {
                    GetInfoUser();
                }
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Reads the saved entries from SQLite and groups them the same way as a fresh download.
        /// </summary>
        private async void GetInfoUser()
        {
            var listData = await _danhBaSQLite.GetItemsAsync();
            _datanotgroup = listData;
            InitData(listData);
        }
        /// <summary>
        /// Groups entries that have a NameSort and saves a copy as dataAll. With null or empty
        /// input, DanhbaGrouped and dataAll stay unchanged, so the next activation tries loading
        /// again.
        /// </summary>
        private void InitData(List<DanhBaObject> data)
        {
            try
            {
                if (data?.Count > 0)
                {
                    var lstGroup = (from danhba in data.Where(danhba => danhba.NameSort != null).OrderBy(danhba => danhba.FullName)
                                    group danhba by danhba.NameSort into danhbaGroup
                                    select new Grouping<string, DanhBaObject>(danhbaGroup.Key, danhbaGroup)).ToList();
                    DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(lstGroup);
                    IsHaveData = false;
                    dataAll = new List<Grouping<string, DanhBaObject>>(DanhbaGrouped);
                }
                IsLoading = false;
            }
            catch (Exception)
            {
                IsLoading = false;
                Debugger.Break();
            }
        }
        #endregion

    }
}
