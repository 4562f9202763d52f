/*
 * Backs a screen that forwards an image or text, given by navigation parameters, to a contact or a
 * group. OnNavigatedTo reads the URL and image flag and loads one list. That list is either
 * contacts from the local DanhBa table, or server groups followed by unit entries that carry
 * groupId 0. The two search commands filter the kept full lists by name, using
 * _common.RemoveUnicode and lowercasing. Picking a contact opens a private group on the server and
 * sends through HandleShareImage; picking a group sends through SendDataToServer, first creating a
 * group when the entry is a unit. Both send paths post a ClassFirebase payload with the message,
 * then update or insert the group's LichSuModel row in local history, while IsBusy drops extra
 * taps during a send.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.Member;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.Models.SQLite.LichSuChats;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats.Modal
{
    public class Chat_ShareText_ImageViewModel : ViewModelBase
    {
        #region -- Public properties --
        private bool _isHave_User;
        private bool _isHave_Nhom;
        private bool _showListUser;
        private bool _showListGroup;
        public bool ShowListUser { get { return _showListUser; } set { SetProperty(ref _showListUser, value); } }
        public bool ShowListGroup { get { return _showListGroup; } set { SetProperty(ref _showListGroup, value); } }
        /// <summary>
        /// False after a search that matched nothing; the visible list then keeps its previous
        /// contents.
        /// </summary>
        public bool IsHave_User { get { return _isHave_User; } set { SetProperty(ref _isHave_User, value); } }
        public bool IsHave_Nhom { get { return _isHave_Nhom; } set { SetProperty(ref _isHave_Nhom, value); } }
        private ICommon _common;
        private IDanhBaSQLite danhbasqlite;
        private IHistorySQLite _historySQLite;
        /// <summary>
        /// The unfiltered lists are kept here so searches can narrow them and an empty keyword can
        /// restore them.
        /// </summary>
        private List<DanhBaObject> _itemsAll;
        private List<resultDanhSachNhom> _dsNhomAll;
        private ObservableCollection<DanhBaObject> _itens;
        public ObservableCollection<DanhBaObject> Items { get { return _itens; } set { SetProperty(ref _itens, value); } }
        private ObservableCollection<resultDanhSachNhom> _dsNhom;
        public ObservableCollection<resultDanhSachNhom> DanhSachNhom { get { return _dsNhom; } set { SetProperty(ref _dsNhom, value); } }
        #endregion
        /// <summary>
        /// These four values are read from App._appSetting once, when the view model is created, so
        /// later settings changes are not seen by this instance.
        /// </summary>
        private long IDCrrrent = App._appSetting.UserID;
        private long donviID = App._appSetting.DonViID;
        private string fullNameCurrent = App._appSetting.FullName;
        private string urlAvatarCurrent = App._appSetting.URLAvatar;
        private string _keyword;
        /// <summary>
        /// urlImage and imgFlag are set by OnNavigatedTo and read by both send paths.
        /// </summary>
        private string urlImage;
        private string imgFlag;
        public Chat_ShareText_ImageViewModel(INavigationService navigationService, ICommon common, IHistorySQLite historySQLite, IDanhBaSQLite _danhbasqlite) : base(navigationService)
        {
            _common = common;
            _historySQLite = historySQLite;
            this.danhbasqlite = _danhbasqlite;
            // Starts empty so getDSNhom can Add unit entries even when the server returns no
            // groups.
            DanhSachNhom = new ObservableCollection<resultDanhSachNhom>();
        }
        #region -- Overrides --
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("myUrl"))
            {
                urlImage = parameters["myUrl"].ToString();
                imgFlag = parameters["img"].ToString();
                // Any typeShow value other than "Users" shows the group list.
                if (parameters["typeShow"]?.ToString() == "Users")
                {
                    ShowListUser = true;
                    getDSUsers();
                }
                else
                {
                    ShowListGroup = true;
                    getDSNhom();
                }
            }
        }

        #endregion
        /// <summary>
        /// Runs detached from OnNavigatedTo. Items and _itemsAll stay unset when the table holds no
        /// rows besides the current user's.
        /// </summary>
        private async void getDSUsers()
        {
            var arr = await danhbasqlite.GetItemsAsync();
            if (arr?.Count > 0)
            {
                _itemsAll = arr;
                Items = new ObservableCollection<DanhBaObject>(arr);
            }
        }
        private async void getDSNhom()
        {
            // Server groups are loaded first; the unit entries below are appended after them.
            var arr = await App._connectAPI.GetListGroup(IDCrrrent, donviID);
            if (arr?.Count > 0)
            {
                _dsNhomAll = arr;
                DanhSachNhom = new ObservableCollection<resultDanhSachNhom>(arr);
            }
            // Each unit becomes an entry with groupId 0, groupCode "2", counter taken from
            // intPhongBan and ID set to DonViID. SelectedGroup reads groupId 0 as a unit that
            // still needs a group.
            List<ListDonVi> listDV = await App._connectAPI.GetListdonVi();
            if (listDV?.Count > 0)
            {
                foreach (var item in listDV)
                {
                    resultDanhSachNhom rs = new resultDanhSachNhom();
                    rs.groupId = 0;
                    rs.groupName = item.TenDonVi;
                    rs.groupCode = "2";
                    rs.counter = item.intPhongBan.ToString();
                    rs.ID = item.DonViID;
                    DanhSachNhom.Add(rs);
                }
                // Refreshes the full list from the combined collection so group searches also find
                // units; with no units, _dsNhomAll stays the server list.
                _dsNhomAll = DanhSachNhom.ToList();
            }
        }
        #region -- Public helpers --
        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public Command SearchCommand
        {
            get
            {
                return new Command<string>((value) =>
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            // The keyword is lowercased and then passed through RemoveUnicode,
                            // while each name goes through RemoveUnicode and then lowercasing; a
                            // name matches when it contains the keyword anywhere. For example,
                            // typing "an" keeps every name containing "an" after that processing,
                            // sorted by FullName.
                            var keyword = App._common.RemoveUnicode(value.ToLower());
                            _keyword = keyword;
                            var arr = _itemsAll
                            .Where(x => _common.RemoveUnicode(x.FullName).ToLower().Contains(_keyword))
                            .OrderBy(x => x.FullName)
                            .ToList();
                            if (arr?.Count > 0)
                            {
                                IsHave_User = true;
                                Items = new ObservableCollection<DanhBaObject>(arr);
                            }
                            else
                            {
                                IsHave_User = false;
                            }
                        }
                        else
                        {
                            // An empty keyword restores the full contact list but leaves
                            // IsHave_User as it was.
                            Items = new ObservableCollection<DanhBaObject>(_itemsAll);
                        }
                    }
                    catch (Exception)
                    {
                        Debugger.Break();
                    }
                });
            }
        }
        public Command SearchCommandNhom
        {
            get
            {
                return new Command<string>((value) =>
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            var keyword = App._common.RemoveUnicode(value.ToLower());
                            _keyword = keyword;
                            // Searches _dsNhomAll, which holds the server groups and the unit
                            // entries added in getDSNhom; clearing the keyword restores them all.
                            var arr = _dsNhomAll
                            .Where(x => _common.RemoveUnicode(x.groupName).ToLower().Contains(_keyword))
                            .OrderByDescending(x => x.groupId)
                            .ToList();
                            if (arr?.Count > 0)
                            {
                                IsHave_Nhom = true;
                                DanhSachNhom = new ObservableCollection<resultDanhSachNhom>(arr);
                            }
                            else
                            {
                                IsHave_Nhom = false;
                            }
                        }
                        else
                        {
                            // An empty keyword restores the full group list but leaves IsHave_Nhom
                            // as it was.
                            DanhSachNhom = new ObservableCollection<resultDanhSachNhom>(_dsNhomAll);
                        }
                    }
                    catch (Exception)
                    {
                        Debugger.Break();
                    }
                });
            }
        }
        public Command SelectedPerson
        {
            get
            {
                return new Command<DanhBaObject>(async (item) =>
                {
                    try
                    {
                        // IsBusy makes taps that arrive during a send do nothing.
                        if(!IsBusy)
                        {
                            IsBusy = true;
                            _common.ShowLoading("Đang gửi...");
                            // Asks the server for a private group with the chosen user. On a null
                            // result nothing is sent, though the loading indicator is still hidden
                            // below.
                            var rs = await App._connectAPI.Insert_GroupPrivate(IDCrrrent, donviID, item.UserID.ToString());
                            if (rs != null)
                            {
                                var groupId = rs.groupId;
                                // The contact's id is turned into a long through its string form.
                                await HandleShareImage(long.Parse(item.UserID.ToString()), item.FullName, item.UrlImage, groupId);
                            }
                            // Reached after HandleShareImage returns; that method catches its own
                            // errors, so the indicator is hidden and IsBusy cleared either way.
                            _common.HideLoading();
                            IsBusy = false;
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        _common.HideLoading();
                        Debugger.Break();
                    }
                });
            }
        }
        public Command SelectedGroup
        {
            get
            {
                return new Command<resultDanhSachNhom>(async (item) =>
                {
                    try
                    {
                        if (!IsBusy)
                        {
                            IsBusy = true;
                            _common.ShowLoading("Đang gửi...");
                            // A unit entry first gets a group named after the unit, with the
                            // current user's full name in parentheses. For example, unit "A" and
                            // user "B" give "A(B)". counter is parsed as an int and the unit's ID
                            // is passed as text.
                            if (item.groupId == 0)
                            {
                                string nameGroup = item.groupName + "(" + App._appSetting.FullName + ")";
                                var rs = await App._connectAPI.CreateGroupDonVi(nameGroup, Convert.ToInt32(item.counter), item.ID.ToString(), App._appSetting.UserID, App._appSetting.DonViID);
                                if (rs != null)
                                {
                                    // The entry in the list is changed in place, so both the send
                                    // and a later tap on it use the new group and skip creation.
                                    item.groupName = rs.groupName;
                                    item.groupId = rs.groupId;
                                    // Not awaited: SendDataToServer clears IsBusy and hides the
                                    // loading indicator when the send ends.
                                    SendDataToServer(item);
                                }
                                else
                                {
                                    _common.HideLoading();
                                    IsBusy = false;
                                }

                            }
                            else
                            {
                                // SendDataToServer's finally block clears IsBusy and hides the
                                // loading indicator for this path.
                                SendDataToServer(item);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        _common.HideLoading();
                        Debugger.Break();
                    }
                });
            }
        }
        /// <summary>
        /// Runs detached from SelectedGroup, and its finally block is what ends the busy state that
        /// SelectedGroup started.
        /// </summary>
        public async void SendDataToServer(resultDanhSachNhom item)
        {
            try
            {
            // Every occurrence of Url_Web is removed, so a urlImage made of Url_Web followed by
            // "x.png" is sent as "x.png".
            var textB = urlImage.Replace(App._connectAPI.Url_Web, "");
            // The notification body is the title GetTitleByImgFlag gives for the flag, or the
            // stripped text when that is null or empty.
            var textBody = _common.GetTitleByImgFlag(imgFlag);
            if (string.IsNullOrEmpty(textBody))
            {
                textBody = textB;
            }
            ClassFirebase obj = new ClassFirebase();
            obj.notification = new objNotifis();
            obj.notification.body = textBody;
            obj.notification.title = fullNameCurrent;
            obj.notification.sound = "default";

            obj.data = new objdata();
            obj.data.text = textB;
            obj.data.imgFlag = imgFlag;
            obj.data.userID = IDCrrrent.ToString();
            obj.data.fullName = fullNameCurrent;
            obj.data.avatar = urlAvatarCurrent;
            obj.data.groupId = item.groupId.ToString();
            // Group sends use groupCode "2" in both the payload and the history row, while
            // HandleShareImage uses "6".
            obj.data.groupCode = "2";
            obj.data.groupName = "";
            obj.data.logout = "No";
            obj.data.flagGroup = "0";
            // A null result skips the toast and the history update.
            var Rs_Message = await App._connectAPI.InsertMessageInGroup(IDCrrrent, donviID, IDCrrrent, "", textB, imgFlag, item.groupId, item.groupCode, obj);
            if (Rs_Message != null)
            {
                _common.Toast("Đã chuyển đến " + item.groupName, 2000, 3, "", "");
                // Looks up the group's history row first, so that row is updated when present and
                // a new one inserted otherwise.
                var check_ls = await _historySQLite.GetItemAsync(item.groupId);
                var ls = new LichSuModel();
                    ls.message = textBody;
                    // Convert.ToInt32 needs imgFlag to be numeric text; otherwise it throws after
                    // the server send has already happened, and the catch below logs it.
                    ls.imgFlag = Convert.ToInt32(imgFlag);
                    ls.senderid = IDCrrrent;
                    ls.receiverid = "";
                    ls.Avatar = "group.png";
                    ls.FullName = item.groupName;
                    ls.groupId = item.groupId;
                    // Stored as text in the current culture's date format.
                    ls.createDate = DateTime.Now.ToString();
                    ls.groupCode = "2";
                    ls.groupName = item.groupName;
                    ls.messageid = Rs_Message.MessageID;
                    ls.FlagIDGroup = 0;
                    ls.NotExist = 1;
                    // Metatitles, which GetItemsByKey searches with LIKE, gets the group name
                    // passed through RemoveUnicode, or an empty string when there is no name.
                    ls.Metatitles = !string.IsNullOrEmpty(item.groupName) ? App._common.RemoveUnicode(item.groupName) : "";
                if (check_ls != null)
                {
                    // UpdateField refreshes message, flag, id, date and unread count on the
                    // existing row, but not its names, avatar or Metatitles.
                    await _historySQLite.UpdateField(ls);
                }
                else
                {
                    await _historySQLite.SaveOneItemAsync(ls);
                }
                _common.HideLoading();
                
            }
            }
            catch (Exception ex)
            {
                Console.WriteLine("share " + ex.ToString());
            }
            finally
            {
                _common.HideLoading();
                IsBusy = false;
            }
        }
        /// <summary>
        /// Private-share counterpart of SendDataToServer, awaited by SelectedPerson. It builds the
        /// same payload with groupCode "6" and records the contact's name and avatar in the history
        /// row. Unlike SendDataToServer it never touches IsBusy or the loading indicator.
        /// </summary>
        private async Task HandleShareImage(long id, string fullName, string avatar, long groupId)
        {
            // A fresh Common instance is used for the title and toast, hiding the injected _common
            // field inside this method.
            ICommon _common = new CyviRo.Commons.Common();
            try
            {
                // Sharing to oneself does nothing here, in addition to the contact list leaving
                // the current user out.
                if (id != IDCrrrent)
                {
                    var textB = urlImage.Replace(App._connectAPI.Url_Web, "");
                    var textBody = _common.GetTitleByImgFlag(imgFlag);
                    if (string.IsNullOrEmpty(textBody))
                    {
                        textBody = textB;
                    }
                    ClassFirebase obj = new ClassFirebase();
                    obj.notification = new objNotifis();
                    obj.notification.body = textBody;
                    obj.notification.title = fullNameCurrent;
                    obj.notification.sound = "default";

                    obj.data = new objdata();
                    obj.data.text = textB;
                    obj.data.imgFlag = imgFlag;
                    obj.data.userID = IDCrrrent.ToString();
                    obj.data.fullName = fullNameCurrent;
                    obj.data.avatar = urlAvatarCurrent;
                    obj.data.groupId = groupId.ToString();
                    obj.data.groupCode = "6";
                    obj.data.groupName = "";
                    obj.data.logout = "No";
                    obj.data.flagGroup = "0";
                    // Posts the message to the recipient's id within the private group; a null
                    // result skips the toast and history update.
                    var data = await App._connectAPI.InsertMessages(IDCrrrent, donviID, id, textB, imgFlag, groupId, obj);
                    if (data != null)
                    {
                        var text = "Đã chuyển đến " + fullName;
                        _common.Toast(text, 2000, 3, "", "");
                        var check_ls = await _historySQLite.GetItemAsync(groupId);
                        var ls = new LichSuModel();
                            ls.message = textBody;
                            ls.imgFlag = Convert.ToInt32(imgFlag);
                            ls.senderid = IDCrrrent;
                            ls.receiverid = id.ToString();
                            ls.Avatar = avatar;
                            ls.FullName = fullName;
                            ls.groupId = groupId;
                            ls.createDate = DateTime.Now.ToString();
                            ls.groupCode = "6";
                            ls.groupName = "";
                            ls.messageid = data.MessageID;
                            // Metatitles holds the contact's name through RemoveUnicode so
                            // GetItemsByKey can match the conversation by name.
                            ls.Metatitles = App._common.RemoveUnicode(fullName);
                        if (check_ls != null)
                        {
                            await _historySQLite.UpdateField(ls);
                        }
                        else
                        {
                            await _historySQLite.SaveOneItemAsync(ls);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the console and not rethrown, so SelectedPerson goes on to
                // hide the loading indicator and clear IsBusy.
                Console.WriteLine("share " + ex.ToString());
            }
        }
        #endregion
    }
}
