using Prism.Navigation;
using CyviRo.InfiniteScrolling;
using CyviRo.Models;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.Setting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    /// <summary>
    /// View model of the chat tab (ChatLichSuView): the conversation history from the local
    /// history table, refreshed from the server, its search, the signed-in users of the unit, the
    /// unread count on the tab and the right-hand menu.
    /// </summary>
    public class ChatLichSuVM : ViewModelBase
    {
        private const int PageSize = 20;
        private string _keySearch = "";

        private InfiniteScrollCollection<ListMessageChat> _items;
        public InfiniteScrollCollection<ListMessageChat> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private ObservableCollection<Grouping<string, Thanhphanthamgia>> _items_On;
        public ObservableCollection<Grouping<string, Thanhphanthamgia>> Items_On
        {
            get => _items_On;
            set => SetProperty(ref _items_On, value);
        }

        private int _countOnline;
        public int CountOnline
        {
            get => _countOnline;
            set => SetProperty(ref _countOnline, value);
        }

        /// <summary>
        /// The unread messages of all conversations, on the tab; empty when there are none.
        /// </summary>
        private string _countBadge;
        public string CountBadge
        {
            get => _countBadge;
            set => SetProperty(ref _countBadge, value);
        }

        /// <summary>
        /// The chat bot's sign-in and option list, which the menu button shows when StatusLogin is
        /// set; nothing in the app signs in to a chat bot, so the menu shows the online panel and
        /// the right-hand menu.
        /// </summary>
        public bool StatusLogin { get; set; }
        public ObservableCollection<string> ListOption { get; } = new ObservableCollection<string>();
        public void ToggleListOption()
        {
        }

        /// <summary>
        /// Which edge the floating "Online" button was snapped to (true: right).
        /// </summary>
        public bool IsChuyenDoi { get; set; }
        public void DoChatBot()
        {
        }

        public ICommand TimKiemCommand { get; }
        public ICommand SelectedPerson { get; }
        public ICommand EventGoDanhSach { get; }
        public ICommand EventGoAddNhom { get; }
        public ICommand EventGoTroChuyen { get; }

        public ChatLichSuVM(INavigationService navigationService) : base(navigationService)
        {
            Items = new InfiniteScrollCollection<ListMessageChat>
            {
                OnCanLoadMore = () => IsPhanTrang,
                OnLoadMore = async () => await GetHistory(Items.Count),
            };
            TimKiemCommand = new Command<string>(async key =>
            {
                _keySearch = App._common.RemoveUnicode(key?.Trim());
                await LoadHistory();
            });
            SelectedPerson = new Command<object>(async item => await OpenChat(item));
            EventGoDanhSach = new Command(async () => await NavigationService.NavigateAsync("ChatDanhSachNhomView"));
            EventGoAddNhom = new Command(async () => await NavigationService.NavigateAsync("ChatTaoNhomView"));
            EventGoTroChuyen = new Command(async () => await NavigationService.NavigateAsync("ChatDanhSachNguoiDungView"));

            // App sends these when a message arrives while another page than a conversation is shown.
            MessagingCenter.Subscribe<objdata>(this, "sendMessage_History", async item => await LoadHistory());
            MessagingCenter.Subscribe<string>(this, "countReadMessage", async s => await CountUnread());
        }

        /// <summary>
        /// Runs each time the page appears: the local history first, then the server's, the
        /// signed-in users and the unread count.
        /// </summary>
        public async Task LoadDataAsync()
        {
            IsLoadingInit = Items.Count == 0;
            await LoadHistory();
            await App._connectAPI.GetAllMessage(App._appSetting.UserID, App._appSetting.DonViID);
            await LoadHistory();
            IsLoadingInit = false;
            await LoadOnline();
        }

        private async Task LoadHistory()
        {
            var rows = await GetHistory(0);
            Items.Clear();
            Items.AddRange(rows);
            IsHaveData = Items.Count > 0;
            await CountUnread();
        }

        /// <summary>
        /// One page of the history from the row offset, narrowed by the search text.
        /// </summary>
        private async Task<IEnumerable<ListMessageChat>> GetHistory(int offset)
        {
            var rows = string.IsNullOrEmpty(_keySearch)
                ? await App._historySQLite.GetItemsAsync(offset, PageSize)
                : (await App._historySQLite.GetItemsByKey(offset, _keySearch))?.Take(PageSize).ToList();
            rows = rows ?? new List<LichSuModel>();
            IsPhanTrang = rows.Count == PageSize;
            return rows.Select(r => new ListMessageChat
            {
                LichSu = r,
                imageUser = r.Avatar,
                FullName = string.IsNullOrEmpty(r.FullName) ? r.groupName : r.FullName,
                PositionRoom = r.groupCode == "6" ? "" : App._common.GetNameGroupCongViec(r.groupCode),
                SendbyMessage = r.senderid == App._appSetting.UserID ? "Bạn:" : "",
                LastMessageUp = r.imgFlag == 0 ? r.message : App._common.GetTitleByImgFlag(r.imgFlag.ToString()),
                TimeSend = App._common.TimeAgo(r.createDate),
                CountOn = r.unReadCount,
            }).ToList();
        }

        private async Task CountUnread()
        {
            var unread = await App._historySQLite.GetAllCountUnread();
            int total = unread?.Sum(r => r.unReadCount) ?? 0;
            CountBadge = total > 0 ? total.ToString() : "";
        }

        /// <summary>
        /// The signed-in users of the unit other than me, by department.
        /// </summary>
        private async Task LoadOnline()
        {
            var users = await App._connectAPI.GetListUserOnline(App._appSetting.DonViID, App._appSetting.UserID) ?? new List<ListUser>();
            users = users.Where(u => u.userID != App._appSetting.UserID).ToList();
            CountOnline = users.Count;
            Items_On = new ObservableCollection<Grouping<string, Thanhphanthamgia>>(users
                .GroupBy(u => u.TenPhongBan ?? "")
                .Select(g => new Grouping<string, Thanhphanthamgia>(g.Key, g.Select(u => new Thanhphanthamgia
                {
                    userID = u.userID,
                    FullName = u.FullName,
                    imageUser = u.Avatar != null && u.Avatar.StartsWith("~") ? App._connectAPI.Url_Web + App._common.ReplaceImg(u.Avatar) : u.Avatar,
                }))));
        }

        /// <summary>
        /// Opens the conversation of a history row, as App.goPageChat does for its group code, or
        /// the private conversation with a signed-in user.
        /// </summary>
        private async Task OpenChat(object item)
        {
            var param = new NavigationParameters();
            var lichSu = new LichSuModel();
            if (item is Thanhphanthamgia user)
            {
                lichSu.senderid = user.userID;
                lichSu.FullName = user.FullName;
                lichSu.Avatar = user.imageUser;
                param.Add("infoUser", lichSu);
                await NavigationService.NavigateAsync("ChatingPrivatedView", param);
                return;
            }
            var row = (item as ListMessageChat)?.LichSu;
            if (row == null)
                return;
            lichSu.groupId = row.groupId;
            lichSu.groupName = row.groupName;
            if (row.groupCode == "6")
            {
                // The partner is the member of the two that is not me.
                var me = App._appSetting.UserID.ToString();
                var partner = (row.receiverid ?? "").Split(',').FirstOrDefault(id => id != "" && id != me);
                lichSu.senderid = partner != null ? long.Parse(partner) : row.senderid;
                lichSu.Avatar = row.Avatar;
                lichSu.FullName = row.FullName;
                param.Add("infoUser", lichSu);
                await NavigationService.NavigateAsync("ChatingPrivatedView", param);
            }
            else
            {
                lichSu.groupCode = row.groupCode;
                lichSu.FullName = row.groupCode == "2" ? row.groupName : App._common.GetNameGroupCongViec(row.groupCode);
                lichSu.FlagIDGroup = row.FlagIDGroup;
                param.Add("infoGroup", lichSu);
                await NavigationService.NavigateAsync(row.groupCode == "2" ? "ChatNhomCaNhan" : "ChatCongViecView", param);
            }
        }

        public override void Destroy()
        {
            MessagingCenter.Unsubscribe<objdata>(this, "sendMessage_History");
            MessagingCenter.Unsubscribe<string>(this, "countReadMessage");
        }
    }
}
