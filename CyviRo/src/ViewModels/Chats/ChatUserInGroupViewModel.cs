/*
 * Lists the members of one chat group, given as "infoGroup" when the page is opened. A groupId of
 * -1 loads the whole local directory from SQLite; any other id loads the group's members from the
 * API, marks the creator and combines position and unit into one label. Once the list is shown,
 * online users are flagged in the background. Search narrows dataAll by name, tapping a member
 * opens a private chat with them, and EventGoSetting opens the group edit page using the same
 * group info.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.Member;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.ViewModels;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    public class ChatUserInGroupViewModel : ViewModelBase
    {
        private IDanhBaSQLite _danhbasqlite;
        private ObservableCollection<ListUser> _item;
        /// <summary>
        /// The complete loaded member list. Items is rebuilt from it on every search.
        /// </summary>
        private List<ListUser> dataAll;
        private bool _isEdit;
        /// <summary>
        /// Set only when "infoGroup" is passed. EventGoSetting reads it, so that parameter must
        /// have been supplied.
        /// </summary>
        private LichSuModel LichSuModel;
        public ObservableCollection<ListUser> Items
        {
            get { return _item; }
            set
            {
                SetProperty(ref _item, value);
            }
        }
        public bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                SetProperty(ref _isEdit, value);
            }
        }
        public Command ItemTappedCommand
        {
            get
            {
                return new Command<ListUser>((obj) =>
                {
                    // The returned task is kept but not awaited, so the command returns at once
                    // and IsBusy guards against double taps.
                    var x = HandleGoChatPrivatedAsync(obj);
                });
            }
        }
        private long IDCrrrent = App._appSetting.UserID;
        private long donviID = App._appSetting.DonViID;
        public ChatUserInGroupViewModel(INavigationService navigationService, IDanhBaSQLite danhbasqlite) : base(navigationService)
        {
            _danhbasqlite = danhbasqlite;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("IsEdit"))
            {
                // Without an "IsEdit" parameter the previous value is kept.
                IsEdit = (bool)parameters["IsEdit"];
            }
            if (parameters.ContainsKey("infoGroup"))
            {
                LichSuModel = (LichSuModel)parameters["infoGroup"];
                GetListData();
            }
        }
        private async void GetCheckOnline()
        {
            // Only sets IsOnline to true and never clears it. Items wraps the same objects as
            // dataAll, so the flag survives later searches.
            List<ListUser> data = await App._connectAPI.GetListUserOnline(App._appSetting.DonViID, App._appSetting.UserID);
            if (data?.Count > 0)
            {
                foreach (var itemOnline in data)
                {
                    foreach (var item in Items)
                    {
                        if (itemOnline.userID == item.userID)
                        {
                            item.IsOnline = true;
                        }
                    }
                }
            }
        }
        public Command TimKiemCommand
        {
            get
            {
                return new Command<string>((string text) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    IsLoading = true;
                    if (!string.IsNullOrEmpty(text))
                    {
                        var keyword = App._common.RemoveUnicode(text.ToLower());
                        // The search ignores case and diacritics on both sides. dataAll stays null
                        // until GetListData finishes, so a search before then finds nothing.
                        var ds = (dataAll ?? new List<ListUser>()).Where(x => App._common.RemoveUnicode(x.FullName).ToLower().Contains(keyword)).ToList();
                        Items = new ObservableCollection<ListUser>(ds);
                    }
                    else
                    {
                        Items = new ObservableCollection<ListUser>(dataAll ?? new List<ListUser>());
                    }
                    IsLoading = false;
                    IsBusy = false;
                });
            }
        }
        private async void GetListData()
        {
            IsLoading = true;
            try
            {
                List<ListUser> data = new List<ListUser>();
                // The -1 id stands for the whole directory, read from the local store rather than
                // the API.
                if (LichSuModel.groupId == -1)
                {
                    List<DanhBaObject> dsDanhba = await _danhbasqlite.GetItemsAsync();
                    foreach (var item in dsDanhba)
                    {
                        data.Add(new ListUser
                        {
                            userID = item.UserID,
                            FullName = item.FullName,
                            Avatar = item.UrlImage,
                            TenPhongBan = item.TenPhongBan,
                        });
                    }
                }
                else
                {
                    data = await App._connectAPI.GetListUserByGroupId_ListUser(IDCrrrent, donviID, LichSuModel.groupId);
                    if (data != null && data.Count > 0)
                    {
                        foreach (var item in data)
                        {
                            // The member whose userID equals idFlag is marked as the creator.
                            if (item.userID == item.idFlag)
                            {
                                item.isCreate = true;
                            }
                            // For example, position "Lead" and unit "Sales" give "Lead - Sales".
                            item.TenPhongBan = item.TenChucVu + " - " + item.TenPhongBan;
                            // The relative avatar path is turned into a full address by dropping
                            // "~" and prefixing Url_Web.
                            item.Avatar = App._connectAPI.Url_Web + item.Avatar?.Replace("~", "");
                        }
                    }
                }
                dataAll = data;
                Items = new ObservableCollection<ListUser>(data);
                IsLoading = false;
                // The online check starts only after the list is on screen, so it has rows to
                // mark.
                Task.Run(() =>
                {
                    GetCheckOnline();
                    return;
                });
            }
            catch (Exception ex)
            {
                // On failure the error is logged and loading stops. Items and dataAll keep their
                // previous values.
                Console.WriteLine("Error: " + ex);
                IsLoading = false;
            }
        }
        private async Task HandleGoChatPrivatedAsync(ListUser item)
        {
            if (!IsBusy)
            {
                IsBusy = true;
                var _item = item;
                // Tapping your own row does nothing apart from the IsBusy toggle.
                if (_item.userID != IDCrrrent)
                {
                    LichSuModel model = new LichSuModel();
                    model.Avatar = _item.Avatar;
                    model.FullName = _item.FullName;
                    model.senderid = _item.userID;
                    NavigationParameters nav = new NavigationParameters();
                    nav.Add("infoUser", model);
                    await NavigationService.NavigateAsync(new Uri("/ChatingPrivatedView", UriKind.Relative), nav);
                }
                IsBusy = false;
            }
        }
        public Command EventGoSetting
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nav = new NavigationParameters();
                    resultDanhSachNhom data = new resultDanhSachNhom();
                    data.groupId = LichSuModel.groupId;
                    data.groupName = LichSuModel.groupName;
                    data.groupCode = LichSuModel.groupCode;
                    // The edit page's ID is taken from FlagIDGroup, alongside the group id, name
                    // and code.
                    data.ID = LichSuModel.FlagIDGroup;
                    nav.Add("infoGroup", data);
                    await NavigationService.NavigateAsync(new Uri("/ChatSuaNhomView", UriKind.Relative), nav);
                    IsBusy = false;
                });
            }
        }
    }
}
