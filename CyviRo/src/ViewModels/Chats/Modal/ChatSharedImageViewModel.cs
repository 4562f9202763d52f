/*
 * Lets the user forward an image to a recent chat partner or group. OnNavigatedTo stores the image
 * URL and flag, then DownloadDataAsync reads the local chat history and builds up to five people
 * and five groups for the two lists. Picking a person first gets a private group id from the
 * server and then sends through HandleShareImage. Picking a group sends directly with
 * InsertMessageInGroup. Both paths build the same kind of push payload and, on success, write a
 * history row keyed by group id, updating the row if it already exists. GoShareImage instead opens
 * a wider share screen with the same URL and flag.
 */
using System;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using Prism.Navigation;
using CyviRo.Commons;
using Prism.AppModel;
using Xamarin.Essentials;
using System.Net.Http;
using Xamarin.Forms;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.Models.Chats;
using CyviRo.Models.Member;
using CyviRo.Models.Chats.Lichsu;
using System.Diagnostics;
using CyviRo.Models.SQLite.LichSuChats;

namespace CyviRo.ViewModels.Chats.Modal
{
    public class ChatSharedImageViewModel : ViewModelBase
    {
        private ObservableCollection<DanhBaObject> _itens;
        private ObservableCollection<resultDanhSachNhom> _dsNhom;
        private bool _isHave_User;
        private bool _isHave_Nhom;
        private IDanhBaSQLite danhbasqlite;
        private IHistorySQLite _historySQLite;
        private ICommon _common;
        private string _keyword;
        /// <summary>
        /// urlImage and imgFlag are filled in OnNavigatedTo and reused by every send. imgFlag has
        /// to be a numeric string, because both send paths pass it through Convert.ToInt32.
        /// </summary>
        private string urlImage = "";
        private string imgFlag = "";

        public bool IsHave_User
        {
            get { return _isHave_User; }
            set { SetProperty(ref _isHave_User, value); }
        }
        public bool IsHave_Nhom
        {
            get { return _isHave_Nhom; }
            set { SetProperty(ref _isHave_Nhom, value); }
        }


        public ObservableCollection<DanhBaObject> Items
        {
            get { return _itens; }
            set
            {
                _itens = value;
                OnPropertyChanged("Items");
            }
        }
        public ObservableCollection<resultDanhSachNhom> DanhSachNhom
        {
            get { return _dsNhom; }
            set
            {
                _dsNhom = value;
                OnPropertyChanged("DanhSachNhom");
            }
        }
        /// <summary>
        /// The current user's id, unit and profile are read from app settings once, when the view
        /// model is built, so later changes to those settings do not reach this instance.
        /// </summary>
        private long IDCrrrent = App._appSetting.UserID;
        private long donviID = App._appSetting.DonViID;
        private string fullNameCurrent = App._appSetting.FullName;
        private string urlAvatarCurrent = App._appSetting.URLAvatar;
        public ChatSharedImageViewModel(INavigationService navigationService,
            ICommon common, IHistorySQLite historySQLite, IDanhBaSQLite _danhbasqlite)
            : base(navigationService)
        {
            _common = common;
            _historySQLite = historySQLite;
            danhbasqlite = _danhbasqlite;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // "img" is read only when "myUrl" is present; DownloadDataAsync runs in either case.
            if (parameters.ContainsKey("myUrl"))
            {
                urlImage = parameters["myUrl"].ToString();
                imgFlag = parameters["img"].ToString();
            }
            // DownloadDataAsync returns void, so OnNavigatedTo finishes before the lists are
            // filled. The lists are reset to empty collections at the start of the load.
            DownloadDataAsync(IDCrrrent);
        }
        /// <summary>
        /// The server creates or looks up a private conversation between the current user and the
        /// picked person, and its groupId is then used to send. A null token sends nothing and
        /// shows no message.
        /// </summary>
        public Command SelectedPerson => new Command<DanhBaObject>(async (item) =>
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    _common.ShowLoading("Đang gửi...");
                    ListToken token = await App._connectAPI.Insert_GroupPrivate(IDCrrrent, donviID, item.UserID.ToString());
                    if (token != null)
                    {
                        long groupId = token.groupId;
                        // UserID goes through ToString and long.Parse to become the long id that
                        // HandleShareImage compares with the current user.
                        await HandleShareImage(long.Parse(item.UserID.ToString()), item.FullName, item.UrlImage, groupId);
                    }
                    _common.HideLoading();
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure clears IsBusy and the loading indicator, so the lists stay usable.
                IsBusy = false;
                _common.HideLoading();
                Debugger.Break();
            }
        });
        public Command SelectedGroup => new Command<resultDanhSachNhom>(async (item) =>
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    _common.ShowLoading("Đang gửi...");
                    // textLink is the image URL with the Url_Web prefix removed; for example,
                    // Url_Web followed by "up/a.jpg" gives "up/a.jpg". The push body uses the
                    // title GetTitleByImgFlag returns for the flag, and falls back to that link
                    // when the title is null or empty.
                    string textLink = urlImage.Replace(App._connectAPI.Url_Web, "");
                    string textBody = _common.GetTitleByImgFlag(imgFlag);
                    if(string.IsNullOrEmpty(textBody))
                    {
                        textBody = textLink;
                    }
                    
                    // The push payload uses group code "2", the same code DownloadDataAsync uses
                    // to pick group rows out of history.
                    ClassFirebase firebases = new ClassFirebase();
                    firebases.notification = new objNotifis();
                    firebases.notification.body = textBody;
                    firebases.notification.title = fullNameCurrent;
                    firebases.notification.sound = "default";
                    firebases.data = new objdata();
                    firebases.data.text = textLink;
                    firebases.data.imgFlag = imgFlag;
                    firebases.data.userID = IDCrrrent.ToString();
                    firebases.data.fullName = fullNameCurrent;
                    firebases.data.avatar = urlAvatarCurrent;
                    firebases.data.groupId = item.groupId.ToString();
                    firebases.data.groupCode = "2";
                    firebases.data.groupName = "";
                    firebases.data.logout = "No";
                    firebases.data.flagGroup = "0";
                    // The firebase payload is sent to the server together with the message. A null
                    // result means nothing is toasted or saved locally.
                    ResultInsertMessage Rs_Message = await App._connectAPI.InsertMessageInGroup(IDCrrrent, donviID, IDCrrrent, "", textLink, imgFlag, item.groupId, item.groupCode, firebases);
                    if (Rs_Message != null)
                    {
                        _common.Toast("Đã chuyển đến " + item.groupName, 2000, 3);
                        // History is an upsert keyed on groupId: if a row exists for this group it
                        // is updated with the new last message, otherwise a new row is saved.
                        LichSuModel itemHistory = await _historySQLite.GetItemAsync(item.groupId);
                        // Convert.ToInt32(imgFlag) needs a numeric flag; anything else throws, and
                        // the catch ends the command without saving history. Metatitles holds the
                        // group name after RemoveUnicode, or an empty string when there is no
                        // name.
                        LichSuModel _item = new LichSuModel
                        {
                            message = textBody,
                            imgFlag = Convert.ToInt32(imgFlag),
                            senderid = IDCrrrent,
                            receiverid = "",
                            Avatar = "group.png",
                            FullName = item.groupName,
                            groupId = item.groupId,
                            createDate = DateTime.Now.ToString(),
                            groupCode = "2",
                            groupName = item.groupName,
                            messageid = Rs_Message.MessageID,
                            FlagIDGroup = 0,
                            NotExist = 1,
                            Metatitles = !string.IsNullOrEmpty(item.groupName) ? App._common.RemoveUnicode(item.groupName) : ""
                        };
                        if (itemHistory != null)
                        {
                            await _historySQLite.UpdateField(_item);
                        }
                        else
                        {
                            await _historySQLite.SaveOneItemAsync(_item);
                        }
                    }
                    _common.HideLoading();
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                _common.HideLoading();
                Debugger.Break();
            }

        });
        /// <summary>
        /// The command parameter is passed on as typeShow together with the same URL and flag. The
        /// absolute path replaces the navigation stack.
        /// </summary>
        public Command GoShareImage => new Command<string>(async (item) =>
        {
            if (!IsBusy)
            {
                IsBusy = true;
                var param = new NavigationParameters();
                param.Add("myUrl", urlImage);
                param.Add("img", imgFlag);
                param.Add("typeShow", item);
                await NavigationService.NavigateAsync("/Chat_ShareText_Image", param);
                IsBusy = false;
            }
        });

        #region Download data
        /// <summary>
        /// Scans the local history twice from the start: once for one-to-one rows (groupCode "6")
        /// into Items and once for group rows (groupCode "2") into DanhSachNhom. Each scan stops at
        /// its fifth match. The IsHave flags are only ever set to true here. An exception thrown
        /// before the lists are assigned leaves them empty.
        /// </summary>
        private async void DownloadDataAsync(long IDCrrrent)
        {
            Items = new ObservableCollection<DanhBaObject>();
            DanhSachNhom = new ObservableCollection<resultDanhSachNhom>();
            try
            {
                List<LichSuModel> DBs = await App._historySQLite.GetItemsAsync(0, 999);
                List<DanhBaObject> _DBs1_to_1 = new List<DanhBaObject>();
                List<resultDanhSachNhom> _DBs1_to_n = new List<resultDanhSachNhom>();
                if (DBs?.Count > 0)
                {
                    int countUser = 0;
                    int countNhom = 0;
                    for (int i = 0; i < DBs.Count; i++)
                    {
                        var items = DBs[i];
                        if (items.groupCode == "6")
                        {
                            // For a row the current user sent, receiverid holds both ids joined by
                            // a comma. Removing the current id together with the comma on either
                            // side leaves the partner's id; for user 12, both "12,34" and "34,12"
                            // give "34". That id replaces senderid in the in-memory row, so the
                            // entry names the partner. A null receiverid converts to 0.
                            if (items.senderid == IDCrrrent)
                            {
                                string receiver = items.receiverid;
                                receiver = receiver?.Replace(IDCrrrent.ToString() + ",", "");
                                receiver = receiver?.Replace("," + IDCrrrent.ToString(), "");
                                items.senderid = Convert.ToInt64(receiver);
                            }
                            countUser++;
                            DanhBaObject _o = new DanhBaObject();
                            // int.Parse throws for ids beyond the int range, which ends the whole
                            // load in the catch.
                            _o.UserID = int.Parse(items.senderid.ToString());
                            _o.FullName = items.FullName;
                            _o.UrlImage = items.Avatar;
                            _DBs1_to_1.Add(_o);
                            if (countUser == 5)
                            {
                                break;
                            }
                        }
                    }
                    // The group scan starts again at the first row and does not depend on where
                    // the person scan stopped.
                    for (int j = 0; j < DBs.Count; j++)
                    {
                        var items = DBs[j];
                        if (items.groupCode == "2")
                        {
                            countNhom++;
                            resultDanhSachNhom _o1 = new resultDanhSachNhom();
                            _o1.groupId = items.groupId;
                            _o1.groupCode = items.groupCode;
                            _o1.groupName = items.groupName;
                            _DBs1_to_n.Add(_o1);
                            if (countNhom == 5)
                            {
                                break;
                            }
                        }
                    }
                    if (_DBs1_to_1?.Count > 0)
                    {
                        IsHave_User = true;
                        Items = new ObservableCollection<DanhBaObject>(_DBs1_to_1);
                    }
                    if (_DBs1_to_n?.Count > 0)
                    {
                        IsHave_Nhom = true;
                        DanhSachNhom = new ObservableCollection<resultDanhSachNhom>(_DBs1_to_n);
                    }
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }
        #endregion
        /// <summary>
        /// Sends the image as a private message to id inside groupId and records it in history with
        /// groupCode "6" and the receiver's name and avatar. Sharing to one's own id does nothing.
        /// It uses its own Common instance for titles and toasts, and writes errors to the console
        /// instead of rethrowing them, so SelectedPerson's catch only sees failures that happen
        /// before this call.
        /// </summary>
        private async Task HandleShareImage(long id, string fullName, string avatar, long groupId)
        {
            ICommon _common = new Common();
            try
            {
                if (id != IDCrrrent)
                {

                    string textLink = urlImage.Replace(App._connectAPI.Url_Web, "");
                    string textBody = _common.GetTitleByImgFlag(imgFlag);
                    if (string.IsNullOrEmpty(textBody))
                    {
                        textBody = textLink;
                    }
                    
                    ClassFirebase firebases = new ClassFirebase();
                    firebases.notification = new objNotifis();
                    firebases.notification.body = textBody;
                    firebases.notification.title = fullNameCurrent;
                    firebases.notification.sound = "default";
                    firebases.data = new objdata();
                    firebases.data.text = textLink;
                    firebases.data.imgFlag = imgFlag;
                    firebases.data.userID = IDCrrrent.ToString();
                    firebases.data.fullName = fullNameCurrent;
                    firebases.data.avatar = urlAvatarCurrent;
                    firebases.data.groupId = groupId.ToString();
                    firebases.data.groupCode = "6";
                    firebases.data.groupName = "";
                    firebases.data.logout = "No";
                    firebases.data.flagGroup = "0";
                    ResultInsertMessage data = await App._connectAPI.InsertMessages(IDCrrrent, donviID, id, textLink, imgFlag, groupId, firebases);
                    if (data != null)
                    {
                        _common.Toast("Đã chuyển đến " + fullName, 2000, 3);
                        // This is the same upsert by groupId as the group path, except that
                        // FlagIDGroup and NotExist are not set here.
                        LichSuModel itemHistory = await _historySQLite.GetItemAsync(groupId);
                        LichSuModel _item = new LichSuModel
                        {
                            message = textBody,
                            imgFlag = Convert.ToInt32(imgFlag),
                            senderid = IDCrrrent,
                            receiverid = id.ToString(),
                            Avatar = avatar,
                            FullName = fullName,
                            groupId = groupId,
                            createDate = DateTime.Now.ToString(),
                            groupCode = "6",
                            groupName = "",
                            messageid = data.MessageID,
                            Metatitles = App._common.RemoveUnicode(fullName)
                        };
                        if (itemHistory != null)
                        {
                            await _historySQLite.UpdateField(_item);
                        }
                        else
                        {
                            await _historySQLite.SaveOneItemAsync(_item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("share " + ex.ToString());
            }
        }
    }
}
