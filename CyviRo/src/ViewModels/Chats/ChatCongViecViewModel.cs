/*
 * Runs the screen for one group chat: it loads the group's message history from the server, turns
 * each row into display form and keeps the rows in CurrencyList oldest-first, so the newest
 * message is last. Sending text, photos, videos or files first adds a pending row. It then uploads
 * any media, checks the user's membership in listIdString and posts the message with a push
 * payload, writing the returned MessageID or a sended flag back onto that same row. Incoming
 * pushes and reload requests arrive through two MessagingCenter subscriptions made in the
 * constructor and removed in Destroy. Navigation supplies the group in Item; history then loads
 * while a worker task fetches the linked detail, membership info and contacts. Long-pressing a
 * message copies its text, id and type into shared fields that the copy, share, forward, reply and
 * delete commands read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FileManager.Plugin;
using FileManager.Plugin.Abstractions;
using Plugin.Clipboard;
using Plugin.Connectivity;
using Plugin.FilePicker;
using Plugin.Media.Abstractions;
using Plugin.Settings;
using Prism.Navigation;
using Prism.Services;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.HttpConnect;
using CyviRo.Interfaces;
using CyviRo.Models;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.DashBoard.ChiDao;
using CyviRo.Models.DashBoard.HoSo;
using CyviRo.Models.DashBoard.VanBan;
using CyviRo.Models.Media;
using CyviRo.Models.Member;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.Models.SQLite.LichSuChats;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    /// <summary>
    /// View model for one group conversation. Its boolean flags decide which popup, option set and
    /// detail panel the page shows, and CurrencyList holds the message rows the page binds to.
    /// </summary>
    public class ChatCongViecViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by checkGroupInfo from the group info reply: true when its Exixts field is 1, false
        /// for any other value.
        /// </summary>
        private bool _isMoveGroup = false;
        public bool IsMoveGroup { get => _isMoveGroup; set => SetProperty(ref _isMoveGroup, value); }

        /// <summary>
        /// The right-hand panel. OnClicked toggles it, ClosedModal closes it, and the member,
        /// leave-group and settings commands close it after they act.
        /// </summary>
        private bool _isModalRight = false;
        public bool IsModalRight { get => _isModalRight; set => SetProperty(ref _isModalRight, value); }

        /// <summary>
        /// The per-message option popup. ShowSelectMore opens it; copy, share, reply, forward and
        /// delete each close it before doing their work.
        /// </summary>
        private bool _isModalCopy = false;
        public bool IsModalCopy { get => _isModalCopy; set => SetProperty(ref _isModalCopy, value); }

        private bool _isEdit =  true;
        public bool IsEdit { get => _isEdit; set => SetProperty(ref _isEdit, value); }

        /// <summary>
        /// IsChiTietCD, IsChiTietHS, IsChiTietVanBan and IsChiTieu are raised by GetDetails
        /// according to the group code, so the page shows the matching detail panel.
        /// </summary>
        private bool _isChiTietCD;
        public bool IsChiTietCD { get => _isChiTietCD; set => SetProperty(ref _isChiTietCD, value); }
        
        private bool _isChiTietHS;
        public bool IsChiTietHS { get => _isChiTietHS; set => SetProperty(ref _isChiTietHS, value); }
        
        private bool _isChiTietVanBan;
        public bool IsChiTietVanBan { get => _isChiTietVanBan; set => SetProperty(ref _isChiTietVanBan, value); }
        
        private bool _isNhiemVu;
        public bool IsNhiemVu { get => _isNhiemVu; set => SetProperty(ref _isNhiemVu, value); }
        
        private bool _isChiTieu;
        public bool IsChiTieu { get => _isChiTieu; set => SetProperty(ref _isChiTieu, value); }

        private bool _isChiTietGV;
        public bool IsChiTietGV { get => _isChiTietGV; set => SetProperty(ref _isChiTietGV, value); }
        private bool _isOption;
        public bool IsOption { get => _isOption; set => SetProperty(ref _isOption, value); }
        

        /// <summary>
        /// Starts true so the detail area shows a loading state. GetDetails clears it after the
        /// switch, including for group codes that load nothing; an exception inside GetDetails
        /// skips that step and leaves it true.
        /// </summary>
        private bool _isLoadingDetail = true;
        public bool IsLoadingDetail
        {
            get => _isLoadingDetail;
            set => SetProperty(ref _isLoadingDetail, value);
        }

        /// <summary>
        /// The reply bar. ReplyMessage toggles it. OnClick_SendMessage reads it to mark the local
        /// row as a reply, SendMessageLast reads it to build the reply body and then clears it, and
        /// ClickCloseModalCopy also clears it.
        /// </summary>
        private bool _isShowReply;
        public bool IsShowReply { get => _isShowReply; set => SetProperty(ref _isShowReply, value); }

        /// <summary>
        /// True shows the attachment controls. ReplyMessage hides them while a reply is being
        /// composed; sending or closing the popup shows them again.
        /// </summary>
        private bool _isControlFile = true;
        public bool IsControlFile { get => _isControlFile; set => SetProperty(ref _isControlFile, value); }
        
        /// <summary>
        /// Member count from the group info reply. sendMessage adds one locally whenever it appends
        /// the current user to listIdString.
        /// </summary>
        private int _soluong;
        public int SoLuong { get => _soluong; set => SetProperty(ref _soluong, value); }

        /// <summary>
        /// The group this screen shows. It is a default instance until OnNavigatedTo replaces it
        /// from the "infoGroup" parameter; every server call and the push filter read its groupId,
        /// groupCode and FlagIDGroup.
        /// </summary>
        LichSuModel Item = new LichSuModel();
        IDanhBaSQLite danhbasqlite;
        IHistorySQLite _historySQLite;
        IMultiMediaPickerService multiMediaPickerService;
        ICommon _common;
        /// <summary>
        /// A public field assigned from outside this class. It receives the row to bring into view,
        /// and every call goes through ?., so nothing scrolls while it is unassigned.
        /// </summary>
        public ICommand GoBottom;
        /// <summary>
        /// The displayed rows, oldest first. GetMessageOnServer replaces the whole collection on
        /// each initial load or reload, while sends, pushes and paging add to or insert into the
        /// current one.
        /// </summary>
        private ObservableCollection<ListMessageDetail> _currencyList;
        public ObservableCollection<ListMessageDetail> CurrencyList
        {
            get => _currencyList;
            set
            {
                SetProperty(ref _currencyList, value);
            }
        }
        /// <summary>
        /// Filled by OpenViewer with the contacts whose ids appear in a tapped message's viewer
        /// list.
        /// </summary>
        private ObservableCollection<DanhBaObject> _listViewer;
        public ObservableCollection<DanhBaObject> ListViewer
        {
            get => _listViewer;
            set
            {
                SetProperty(ref _listViewer, value);
            }
        }

        /// <summary>
        /// Detail of the linked document for group code "5". GetDetails picks the incoming record
        /// when there is one and the outgoing one otherwise.
        /// </summary>
        VanBanModel_Di_Den _chitiet;
        public VanBanModel_Di_Den ChiTiet
        {
            get => _chitiet;
            set
            {
                SetProperty(ref _chitiet, value);
            }
        }

        private ChiTietVanBan_ChiDao_Model _chitiet_QuaTrinh;
        public ChiTietVanBan_ChiDao_Model ChiTiet_QuaTrinh
        {
            get => _chitiet_QuaTrinh;
            set
            {
                SetProperty(ref _chitiet_QuaTrinh, value);
            }
        }

        private ChiTietHoSo_Model _chitiet_HS;
        public ChiTietHoSo_Model ChiTiet_HS
        {
            get => _chitiet_HS;
            set
            {
                SetProperty(ref _chitiet_HS, value);
            }
        }
        /// <summary>
        /// Compose box text. SendMessageLast clears it once a text message has been captured into
        /// the request body.
        /// </summary>
        string _textMessage = "";

        /// <summary>
        /// Comma-terminated list of member ids, such as "12,34,". It comes from the group info
        /// reply or from CheckUserInGroup, sendMessage uses it to test membership, and it is passed
        /// as the recipient list to InsertMessageInGroup.
        /// </summary>
        string listIdString = "";
        /// <summary>
        /// The current user's id, unit, name and avatar are copied from the app settings once, when
        /// the view model is created, and are used for own rows, the push payload and membership
        /// checks.
        /// </summary>
        long IDCrrrent = App._appSetting.UserID;
        long donviID = App._appSetting.DonViID;
        string fullNameCurrent = App._appSetting.FullName;
        string urlAvatarCurrent = App._appSetting.URLAvatar;
        /// <summary>
        /// Sender of the message last chosen in ShowSelectMore; it decides whether the own-message
        /// option set is shown.
        /// </summary>
        long? senderID = 0;
        /// <summary>
        /// Text or URL of the selected message, used by copy, share and forward, and as the quoted
        /// text when replying.
        /// </summary>
        private string _textCopy;
        public string TextMessage
        {
            get => _textMessage;
            set => SetProperty(ref _textMessage, value);
        }

        public string TextCopy
        {
            get => _textCopy;
            set => SetProperty(ref _textCopy, value);
        }
        /// <summary>
        /// Type code of the selected message ("0" text, "1" image, "2" video, "4" file in this
        /// class); forwarding passes it on as "img".
        /// </summary>
        private string _messgeType;
        public string messgeType  
        {
            get => _messgeType;
            set => SetProperty(ref _messgeType, value);
        }
        
        /// <summary>
        /// Author name of the selected message, quoted in front of a reply.
        /// </summary>
        private string _fullName_Reply;
        public string FullName_Reply  
        {
            get => _fullName_Reply;
            set => SetProperty(ref _fullName_Reply, value);
        }
        /// <summary>
        /// Contacts read from local SQLite by getDanhBa. Until that finishes it is null, and
        /// OpenViewer then finds no contacts to list.
        /// </summary>
        List<DanhBaObject> DanhBas;
        /// <summary>
        /// Subscribes to pushes at once, so a push that arrives before OnNavigatedTo is checked
        /// against the default Item.
        /// </summary>
        public ChatCongViecViewModel(INavigationService navigationService, IHistorySQLite historySQLite, IDanhBaSQLite _danhbasqlite, ICommon common, IMultiMediaPickerService multiMediaPickerService) : base(navigationService)
        {
            _historySQLite = historySQLite;
            danhbasqlite = _danhbasqlite;
            this.multiMediaPickerService = multiMediaPickerService;
            _common = common;
            RegisterMessageCenter();
        }
        
        /// <summary>
        /// Without an "infoGroup" parameter no history is loaded, but the worker task below still
        /// runs with the default Item.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.ContainsKey("infoGroup"))
                {
                    Item = (LichSuModel)parameters["infoGroup"];
                    Title = Item.groupName;
                    GetMessageOnServer();
                }
                // Details, group info and contacts load on a worker thread while the history load
                // above runs in parallel.
                Task.Run(() =>
                {
                    GetDetails();
                    checkGroupInfo();
                    getDanhBa();
                });
               
        }
            catch (Exception ex)
            {
                // A failure while reading the parameters is caught here and stops in an attached
                // debugger; navigation itself is not undone.
                Debugger.Break();
            }
        }
        
        #region Command

        /// <summary>
        /// Each command property builds a new Command on every read. None keeps state of its own:
        /// they all read and write the view model's fields.
        /// </summary>
        public Command ClickCloseModalCopy
        {
            get
            {
                return new Command(() =>
                {
                    IsModalCopy = false;
                    IsShowReply = false;
                    IsControlFile = true;
                });
            }
        }

        /// <summary>
        /// Puts the selected message's text on the clipboard and shows a two-second success toast.
        /// </summary>
        public Command ClickCopyText
        {
            get
            {
                return new Command(() =>
                {
                    IsModalCopy = false;
                    CrossClipboard.Current.SetText(TextCopy);
                    _common.Toast("Đã sao chép", 2000, ThongBao.MessageType.Success, "", "");
                });
            }
        }

        /// <summary>
        /// Closes the popup, then opens the system share sheet with the selected message's text.
        /// </summary>
        public Command ShareApp
        {
            get
            {
                return new Command(async () =>
                {
                    IsModalCopy = false;
                    await Share.RequestAsync(new ShareTextRequest
                    {
                        Text = TextCopy,
                        Title = "Chia sẻ tin nhắn"
                    });
                });
            }
        }

        /// <summary>
        /// FnDeleteMessage is async void, so this command returns before the confirm dialog is
        /// answered.
        /// </summary>
        public Command DeleteMessage
        {
            get
            {
                return new Command(async () =>
                {
                    FnDeleteMessage();
                });
            }
        }
        /// <summary>
        /// Id of the message last chosen in ShowSelectMore; FnDeleteMessage deletes this one. A row
        /// added while sending gets its MessageID only after InsertMessageInGroup replies.
        /// </summary>
        long messageID;


        /// <summary>
        /// IsBusy blocks a second tap while the camera is open. flag_check is set to 1 before the
        /// app hands control to the camera and is put back to 0 at the end of sendMessage.
        /// </summary>
        public Command CM_TakeImage
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy == false)
                    {
                        IsBusy = true;
                        App.flag_check = 1;
                        var photo = await _common.TakePhoto();
                        if (photo != null)
                        {
                            // Image_Up awaits the upload but not the send, because sendMessage is
                            // async void, so IsBusy clears as soon as the upload reply is in.
                            await Image_Up(photo.Path);
                        }

                        IsBusy = false;

                    }
                }
                       );
            }
        }

        /// <summary>
        /// Has no IsBusy guard. The picked files are processed one after another, and each image
        /// waits for its upload before the next item starts.
        /// </summary>
        public Command CM_SelectPhoto
        {
            get
            {
                return new Command(async () =>
                {
                    App.flag_check = 1;

                    IList<MediaFile_Custom> listPath = await multiMediaPickerService.PickPhotosAsync(true);
                    if (listPath != null && listPath.Count > 0)
                    {
                        foreach (MediaFile_Custom photo in listPath)
                        {
                            if (photo.Type == CyviRo.Models.Media.MediaFileType.Image)
                            {
                                await Image_Up(photo.Path);
                            }
                            else
                            {
                                // Videos are accepted only with a mov or mp4 extension; other
                                // non-image files are skipped.
                                string PathExtend = photo.Path?.Split('/').Last();
                                // For a path ending in /clip.MP4, the last segment is clip.MP4,
                                // the extension is MP4, and after ToLower it matches mp4.
                                string ExtendVideo = PathExtend.Split('.').Last();
                                if (ExtendVideo.ToLower() == "mov" || ExtendVideo.ToLower() == "mp4")
                                {
                                    await Video_Up(photo.Path);
                                }
                            }
                        }
                    }
                }
                       );
            }
        }

        /// <summary>
        /// Records a video with the camera. Video_Up returns as soon as its placeholder row is
        /// shown, so IsBusy is released before compression and upload finish.
        /// </summary>
        public Command CM_ChooseVideo
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy == false)
                    {
                        IsBusy = true;
                        App.flag_check = 1;
                        var flagVideo = await _common.TakeVideo();
                        if (flagVideo != null)
                        {
                            await Video_Up(flagVideo.Path);
                        }

                        IsBusy = false;
                    }

                });
            }
        }

        /// <summary>
        /// sendFile is async void, so IsBusy is cleared here right after the call returns; sendFile
        /// clears it again when it finishes.
        /// </summary>
        public Command CM_ChooseFile
        {
            get
            {
                return new Command(() =>
                {
                    if (IsBusy == false)
                    {
                        IsBusy = true;
                        sendFile();
                        IsBusy = false;
                    }

                });
            }
        }
        /// <summary>
        /// Only non-empty text is sent. Pressing send with an empty box only restores IsControlFile
        /// and toggles IsBusy.
        /// </summary>
        public Command OnClick_SendMessage
        {
            get
            {
                return new Command(() =>
                {
                    if (IsBusy == false)
                    {
                        IsBusy = true;
                        // The reply fields for the local row are copied from FullName_Reply and
                        // TextCopy here. SendMessageLast builds the server's reply body separately
                        // from the same fields.
                        bool IsReply = false;
                        string FullName = "";
                        string TextMess = "";
                        IsControlFile = true;

                        if (!string.IsNullOrEmpty(TextMessage))
                        {

                            if (IsShowReply)
                            {
                                IsReply = true;
                                FullName = FullName_Reply;
                                TextMess = TextCopy;
                            }

                            // The user's own text is shown at once as a sent row before the server
                            // call; sendMessage later patches its MessageID.
                            CurrencyList.Add(new ListMessageDetail() { Message = TextMessage, CreateDate = DateTime.Now, Avatar = urlAvatarCurrent, StrDate = DateTime.Now.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture), senderID = IDCrrrent, FullName = fullNameCurrent, IsIncoming = true, MessageType = "0", IsReply = IsReply, FullNameReply = FullName, TextReply = TextMess, IsGroup = true });

                            GoBottom?.Execute(CurrencyList.LastOrDefault());
                            // The two-argument overload targets CurrencyList.LastOrDefault(),
                            // which is the row just added above. TextMessage is passed before
                            // SendMessageLast clears it.
                            sendMessage("0", TextMessage);
                        }

                        IsBusy = false;
                    }

                });
            }
        }

        public Command ClosedModal
        {
            get
            {
                return new Command(() =>
                {
                    IsModalRight = false;
                });
            }
        }
        /// <summary>
        /// Opens the member list for this group with editing allowed. In Prism, a path starting
        /// with "/" is absolute and replaces the navigation stack.
        /// </summary>
        public Command EventGoThanhVien
        {
            get
            {
                return new Command(async () =>
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("infoGroup", Item);
                    parameters.Add("IsEdit", true);
                    await NavigationService.NavigateAsync("/ChatUserInGroupView", parameters);
                    IsModalRight = false;

                });
            }
        }
        /// <summary>
        /// Leaves the group after confirmation. If the user cancels, or the server returns false,
        /// the screen stays as it is and only IsBusy is reset.
        /// </summary>
        public Command EventGoMoveGroup
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    IsModalRight = false;
                    bool IsConfirm = await _common.Confirm("Thông báo", "Bạn muốn rời khỏi nhóm này?", "Đồng ý", "Hủy");
                    if (IsConfirm)
                    {
                        // Local history for the group is deleted only after the server confirms
                        // leaving.
                        bool chk = await App._connectAPI.MoveGroup(IDCrrrent, donviID, Item.groupId);
                        if (chk)
                        {
                            await _historySQLite.DeleteByGroupId(Item.groupId);
                            await NavigationService.GoBackAsync();
                            _common.Toast("Bạn đã rời khỏi nhóm", 2000, 3, "", "");
                        }

                    }
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// The group's fields are copied into a resultDanhSachNhom for the settings screen, with
        /// FlagIDGroup mapped to its ID field.
        /// </summary>
        public Command EventGoSetting
        {
            get
            {
                return new Command(async () =>
                {

                    if (IsBusy == false)
                    {
                        IsBusy = true;
                        var parameters = new NavigationParameters();
                        resultDanhSachNhom item = new resultDanhSachNhom();
                        item.groupId = Item.groupId;
                        item.groupName = Item.groupName;
                        item.groupCode = Item.groupCode;
                        item.ID = Item.FlagIDGroup;
                        parameters.Add("infoGroup", item);
                        await NavigationService.NavigateAsync("/ChatSuaNhomView", parameters);
                        IsModalRight = false;
                        IsBusy = false;
                    }

                });
            }
        }

        public Command XemThemCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Returns to the previous page through Prism navigation.
        /// </summary>
        public Command GoBack
        {
            get
            {
                return new Command(async () =>
                {
                    await NavigationService.GoBackAsync();
                });
            }
        }
        public Command OnClicked
        {
            get
            {
                return new Command(() =>
                {
                    IsModalRight = !IsModalRight;
                });
            }
        }
        /// <summary>
        /// A second tap hides the reply bar again, but IsControlFile stays false until a send or
        /// until the popup is closed.
        /// </summary>
        public Command ReplyMessage
        {
            get
            {
                return new Command(() =>
                {
                    IsModalCopy = false;
                    IsShowReply = !IsShowReply;
                    IsControlFile = false;
                });
            }
        }
        /// <summary>
        /// Offset of the last older page asked for by LoadMoreMessage; it starts at 0.
        /// </summary>
        int _pageIndex = 0;
        public Command LoadMoreMessage
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // IsLoading is raised for the spinner even when IsHaveData is false and no
                        // request is made; it is cleared on every path, including exceptions.
                        IsLoading = true;
                        if (IsHaveData)
                        {
                            // The page offset grows by 20 before the call, so the first load-more
                            // asks for offset 20, the next for 40, and so on; the initial load in
                            // GetMessageOnServer passes no offset.
                            _pageIndex = _pageIndex + 20;
                            // The 0 argument and the group id and code are the same as in
                            // GetMessageOnServer; only the final offset argument is added here.
                            var data = await App._connectAPI.GetListMessageByUserID(IDCrrrent, donviID, 0, Item.groupId, Item.groupCode, _pageIndex);
                            if (data?.Count > 0)
                            {
                                foreach (ListMessageDetail row in data)
                                {
                                    // Older pages never show a read count; only the newest row
                                    // from the initial load keeps its viewer number.
                                    row.ViewerNumber = 0;
                                    row.IsShowDelete = true;
                                    // The server's avatar path may begin with "~". Removing it and
                                    // prefixing Url_Web builds a full URL, so "~/img/a.png"
                                    // becomes Url_Web + "/img/a.png".
                                    row.Avatar = App._connectAPI.Url_Web + row.Avatar?.Replace("~", "");
                                    row.IsGroup = true;
                                    row.StrDate = row.CreateDate.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture);

                                    // In this view, IsIncoming true marks the current user's own
                                    // messages, which is also how optimistic rows are created.
                                    if (row.senderID == IDCrrrent)
                                    {
                                        row.IsIncoming = true;
                                    }
                                    else
                                    {
                                        row.IsIncoming = false;
                                    }

                                    if (row.MessageType == "0")
                                    {
                                        // A text message holding the "☹" separator is split by
                                        // CheckIsReply; only three or more parts are treated as a
                                        // reply (quoted name, quoted text, body), otherwise the
                                        // raw text is kept.
                                        if (row.Message.IndexOf("☹") != -1)
                                        {
                                            string[] F_Split = _common.CheckIsReply(row.Message);
                                            if (F_Split != null && F_Split.Length > 2)
                                            {
                                                row.IsReply = true;
                                                row.FullNameReply = F_Split[0];
                                                row.TextReply = F_Split[1];
                                                row.Message = F_Split[2];
                                            }


                                        }
                                    }
                                    else if (row.MessageType == "1")
                                        row.Message = App._connectAPI.Url_Web + row.Message;
                                    else if (row.MessageType == "2")
                                    {
                                        row.Message = App._connectAPI.Url_Web + row.Message;
                                        // The row is inserted before its thumbnail exists;
                                        // imageSource is filled in when the background task
                                        // finishes generating it.
                                        Task T_GenerateImageThumbV2 = Task.Run(() =>
                                        {
                                            row.imageSource = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(row.Message, 1);
                                        });
                                        Task.WhenAll(T_GenerateImageThumbV2);
                                    }
                                    else if (row.MessageType == "4")
                                    {
                                        row.Message = App._connectAPI.Url_Web + row.Message;
                                        // The displayed file name is the text after the last "/",
                                        // so ".../files/report.pdf" gives "report.pdf".
                                        row.fileName = row.Message.Substring(row.Message.LastIndexOf("/") + 1);
                                    }
                                    // Each older row is inserted at the top, so within a page the
                                    // server's newest-first order ends up oldest-first above the
                                    // messages already shown.
                                    CurrencyList.Insert(0, row);
                                }

                                IsLoading = false;
                                IsHaveData = true;

                            }
                            else
                            {
                                // An empty or null page stops further paging until
                                // GetMessageOnServer sets IsHaveData again.
                                IsHaveData = false;
                            }
                        }
                        IsLoading = false;
                    }
                    catch (Exception ex)
                    {
                        IsLoading = false;
                    }
                });
            }
        }
        /// <summary>
        /// Forwards the selected message: its text or URL goes as "myUrl" and its type as "img" to
        /// the share screen.
        /// </summary>
        public Command ClickChuyenTiep
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy == false)
                    {
                        IsBusy = true;


                        var parameters = new NavigationParameters();
                        parameters.Add("myUrl", TextCopy);
                        parameters.Add("img", messgeType);
                        await NavigationService.NavigateAsync("/ChatSharedImageView", parameters);
                        IsModalCopy = false;
                        IsBusy = false;
                    }

                });
            }
        }

        /// <summary>
        /// Hides the keyboard, then acts on the tapped row by type: "1" opens the image modal, "2"
        /// opens the media viewer at position 0, "4" downloads or opens the file, "5" lists
        /// viewers, and "scrollToMessage" jumps to a quoted message.
        /// </summary>
        public Command ItemTappedCommand => new Command<ListMessageDetail>(
             async (ListMessageDetail row) =>
             {
                 DependencyService.Get<IHideKeyboard>().OnHide(true);
                 try
                 {
                     if (IsBusy == false)
                     {
                         IsBusy = true;
                         if (row.MessageType == "1")
                         {
                             var parameters = new NavigationParameters();
                             parameters.Add("myUrl", row.Message);
                             await NavigationService.NavigateAsync("/ChatModalImageView", parameters);
                         }
                         else if (row.MessageType == "2")
                         {
                             var parameters = new NavigationParameters();
                             List<String> lstimg = new List<String>();
                             lstimg.Add(row.Message);
                             parameters.Add("ImgURL", lstimg);
                             parameters.Add("Pos", 0);
                             await NavigationService.NavigateAsync("/Modal_ViewMedia", parameters);
                         }
                         else if (row.MessageType == "4")
                         {
                             // Only file rows whose URL points at the web root can be downloaded;
                             // a still-pending local path is ignored.
                             if (row.Message.IndexOf(App._connectAPI.Url_Web) == -1)
                             {
                                 IsBusy = false;
                                 return;
                             }

                             // The first tap starts a download. A tap after the Done callback has
                             // set IsDownloaded opens the stored file instead.
                             if (row.IsDownloaded == false)
                             {
                                 //Down load file
                                 IDownloadFile fileDownload = CrossFileManager.Current.CreateFileDownload(row.Message);
                                 // The callback updates the row's download state; an error only
                                 // shows a toast and leaves IsDownloading as it was.
                                 fileDownload.FileDownloadCallback += (object filedata, FileResultStatus obj) =>
                                 {
                                     var data = filedata as IDownloadFile;
                                     switch (obj.StatusCode)
                                     {
                                         case FileStatus.Pending:
                                             break;
                                         case FileStatus.Downloading:
                                             row.IsDownloading = true;
                                             break;
                                         case FileStatus.Done:
                                             row.IsDownloaded = true;
                                             row.IsDownloading = false;
                                             row.FileDownload = data;
                                             break;
                                         case FileStatus.Error:
                                             App._common.Toast("Tải file không thành công", 3000, 3, "style", "background");
                                             break;
                                         case FileStatus.Cancelled:
                                             row.IsDownloading = false;
                                             row.FileDownload = null;
                                             break;
                                         default:
                                             break;
                                     }
                                 };
                                 // Progress is shown as a whole percentage; the cast drops the
                                 // fraction, so 42.9 is shown as 42.
                                 fileDownload.FileDownloadProgress += (object filedata, FileResultProgress obj) => {
                                     var data = obj;
                                     row.ProccessCurrent = (int)data.Percentage;
                                 };

                                 CrossFileManager.Current.StartDownloadFile(fileDownload);
                             }
                             else
                             {
                                 App.flag_check = 1;
                                 row.IsDownloaded = true;

                                 // Opening the viewer must run on the main thread.
                                 Device.BeginInvokeOnMainThread(() =>
                                                 {
                                                     // The path comes from the IDownloadFile that the
                                                     // Done callback stored on the row.
                                                     App._dependency.DocumentViewer()?.ShowDocumentFile(row?.FileDownload?.DestinationPathName);
                                                 });
                             }
                         }
                         else if (row.MessageType == "5")
                         {
                             // Rows of type "5" carry a viewer id list in row.Viewer, which
                             // OpenViewer turns into contacts.
                             OpenViewer(row.Viewer);
                         }
                         else if (row.MessageType == "scrollToMessage")
                         {
                             // Tapping a quoted reply scrolls to the first message whose text
                             // contains the quoted text.
                             foreach (var item in CurrencyList)
                             {
                                 if (item.Message.IndexOf(row.TextReply) != -1)
                                 {
                                     GoBottom?.Execute(item);
                                     break;
                                 }
                             }
                         }

                         IsBusy = false;
                     }

                 }
                 catch (Exception)
                 {
                     IsBusy = false;
                     Debugger.Break();
                 }
             });
        /// <summary>
        /// Stores the selected message's name, text, id, sender and type in the shared fields that
        /// the popup's commands read, chooses the option set, then opens the popup.
        /// </summary>
        public Command ShowSelectMore
        {
            get
            {
                return new Command<ListMessageDetail>((item) =>
                {
                if (IsBusy == false)
                {
                        IsBusy = true;
                        FullName_Reply = item.FullName;
                        TextCopy = item.Message;
                        messageID = item.MessageID;
                        senderID = item.senderID;
                        messgeType = item.MessageType;
                        // Own messages get the option set with delete; for others' messages reply
                        // is offered. Copy and reply are hidden for image, video and file rows
                        // ("1", "2", "4").
                        if(senderID == IDCrrrent)
                        {
                            IsOption = true;
                            if(item.MessageType == "1" || item.MessageType == "2" || item.MessageType == "4")
                            {
                                IsOption_Coppy = false;
                            }
                            else
                            {
                                IsOption_Coppy = true;
                            }
                            
                        }
                        else
                        {
                            IsOption = false;
                            if (item.MessageType == "1" || item.MessageType == "2" || item.MessageType == "4")
                            {
                                IsOption_Replay = false;
                                IsOption_Coppy = false;
                            }
                            else
                            {
                                IsOption_Replay = true;
                                IsOption_Coppy = true;
                            }
                        }
                        
                        IsModalCopy = true;
                        IsBusy = false;
                }
                   
                });
            }
        }
        #endregion

        /// <summary>
        /// Marks the last row as seen by userId when the event is for this group. Each user is
        /// counted once: with Viewer "5," and userId 9 the list becomes "5,9," and the count 2,
        /// while userId 5 again changes nothing.
        /// </summary>
        private void _client_OnReLoadData(string text, long groupId, long userId)
        {
            
            if (groupId == Item.groupId)
            {
                var Crr = CurrencyList?.LastOrDefault();
                // Viewer ids are stored as a comma-terminated list such as "5,9,"; the trailing
                // comma keeps id 5 from matching inside 15.
                var Crr_id = userId + ",";
                // Read receipts are tracked on the last message in the list only.
                if (!string.IsNullOrEmpty(Crr.Viewer))
                {
                    if (!Crr.Viewer.Contains(Crr_id))
                    {
                        Crr.IsSeem = true;
                        Crr.Viewer += Crr_id;
                        Crr.ViewerNumber += 1;
                    }
                }
                else
                {
                    Crr.IsSeem = true;
                    Crr.Viewer = Crr_id;
                    Crr.ViewerNumber = 1;
                }
            }
        }
        /// <summary>
        /// Runs on the worker task started in OnNavigatedTo. If a send happens before it finishes,
        /// sendMessage sees an empty listIdString and confirms membership through CheckUserInGroup
        /// instead.
        /// </summary>
        private async void checkGroupInfo()
        {
            try
            {
                resultGroupInfo res = await App._connectAPI.GetAllInfoGroup(IDCrrrent, Item.groupId, Item.groupCode, Item.FlagIDGroup.ToString(), Item.donviID);
                if (res != null)
                {
                    // The member list from the reply replaces listIdString, so any id appended
                    // locally before this point is overwritten.
                    listIdString = res.ListUserID;
                    if (res.Exixts == 1)
                        IsMoveGroup = true;
                    else
                        IsMoveGroup = false;

                    SoLuong = res.SoLuong;
                }
            }
            catch (Exception e)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Both subscriptions use this view model as the subscriber key, which is what lets Destroy
        /// remove exactly these two.
        /// </summary>
        private void RegisterMessageCenter()
        {
            //Gửi tin nhắn
            MessagingCenter.Subscribe<objdata>(this, "sendMessage_CV", (listItem) =>
            {
                // A push is shown even while IsBusy is set; the earlier IsBusy value is restored
                // afterwards.
                bool wasBusy = IsBusy;
                {
                    IsBusy = true;

                    // Pushes for other groups are ignored; the group id in the payload is a string
                    // and is compared with the string form of this group's id.
                    if (Item.groupId.ToString() == listItem.groupId)
                    {
                        string _uploadFileName = "";
                        // Default thumbnail for non-video messages; only flag "2" generates a real
                        // one.
                        ImageSource urlBase64 = (ImageSource)"";
                        // File pushes ("4") get their display name from the text after the last
                        // "/", as the history load does.
                        if (listItem.imgFlag == "4")
                        {
                            _uploadFileName = listItem.text.Substring(listItem.text.LastIndexOf("/") + 1);
                        }
                        else if (listItem.imgFlag == "2")
                        {
                            urlBase64 = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(listItem.text, 1);
                        }

                        bool IsReply = false;
                        string FullName = "";
                        string TextMess = "";

                        // Pushed text goes through the same "☹" split as loaded history, so
                        // replies display the same way whichever path delivered them.
                        if (listItem.text.IndexOf("☹") != -1)
                        {
                            string[] F_Split = _common.CheckIsReply(listItem.text);
                            if (F_Split != null && F_Split.Length > 2)
                            {
                                IsReply = true;
                                FullName = F_Split[0];
                                TextMess = F_Split[1];
                                listItem.text = F_Split[2];
                            }

                        }

                        // The row is built only from the payload's display fields; it carries no
                        // MessageID, and its sender id is left unset.
                        ListMessageDetail firstOrDefault = new ListMessageDetail() { Message = listItem.text, CreateDate = DateTime.Now, Avatar = listItem.avatar, MessageType = listItem.imgFlag, StrDate = DateTime.Now.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture), FullName = listItem.fullName, imageSource = urlBase64, fileName = _uploadFileName, IsIncoming = false, IsReply = IsReply, FullNameReply = FullName, TextReply = TextMess, IsGroup = true };
                        // Received messages are appended at the bottom as outgoing-side rows
                        // (IsIncoming false); IsIncoming true marks the current user's own
                        // messages here.
                        CurrencyList.Add(firstOrDefault);
                        var itemser = CurrencyList[CurrencyList.Count() - 1];
                        itemser.FlagReceiMessage = true;
                        GoBottom?.Execute(itemser);

                        // The user is looking at this conversation, so the new message is marked
                        // read on arrival.
                        UpdateMessageUnRead();
                    }

                    IsBusy = wasBusy;
                }

            }
            );


            //Reload Data
            MessagingCenter.Subscribe<string>(this, "reloadData_CV", (sender) =>
            {
                // Reload requests are ignored while offline so the existing history stays visible.
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    return;
                }
                if (IsBusy == false)
                {
                    IsBusy = true;

                    // Clearing the list before reload; GetMessageOnServer builds a new collection
                    // right away.
                    CurrencyList = null;
                    // GetMessageOnServer is async void, so IsBusy clears before the reload has
                    // finished.
                    GetMessageOnServer();


                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Loads the first page of history with no offset. A new empty collection is set before the
        /// request, so the old rows disappear at once; on failure the list stays empty.
        /// </summary>
        public async void GetMessageOnServer()
        {
            CurrencyList = new ObservableCollection<ListMessageDetail>();
            try
            {
                IsLoadingInit = true;
                List<ListMessageDetail> data = await App._connectAPI.GetListMessageByUserID(IDCrrrent, donviID, 0, Item.groupId, Item?.groupCode);
                if (data?.Count > 0)
                {
                    for (int i = 0; i < data?.Count; i++)
                    {
                        // Only the newest row (index 0 of the server page) keeps its viewer count;
                        // every older row is zeroed so the read receipt shows on the latest
                        // message only.
                        if (i > 0)
                            data[i].ViewerNumber = 0;
                        else if (data[i].ViewerNumber > 0)
                            data[i].IsSeem = true;

                        data[i].Avatar = App._connectAPI.Url_Web + data[i].Avatar?.Replace("~", "");
                        data[i].IsGroup = true;
                        data[i].IsShowDelete = true;
                        data[i].StrDate = data[i].CreateDate.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture);



                        if (data[i].senderID == IDCrrrent)
                        {
                            data[i].IsIncoming = true;
                        }
                        else
                        {
                            data[i].IsIncoming = false;
                        }

                        if (data[i].MessageType == "0")
                        {
                            if (data[i].Message.IndexOf("☹") != -1)
                            {
                                string[] F_Split = _common.CheckIsReply(data[i].Message);
                                if (F_Split != null && F_Split.Length > 2)
                                {
                                    data[i].IsReply = true;
                                    data[i].FullNameReply = F_Split[0];
                                    data[i].TextReply = F_Split[1];
                                    data[i].Message = F_Split[2];
                                }
                            }


                        }
                        else if (data[i].MessageType == "1")
                            data[i].Message = App._connectAPI.Url_Web + data[i].Message;
                        else if (data[i].MessageType == "2")
                        {
                            data[i].Message = App._connectAPI.Url_Web + data[i].Message;
                            var videoRow = data[i];
                            Task T_GenerateImageThumbV2 = Task.Run(() =>
                            {
                                videoRow.imageSource = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(videoRow.Message, 1);
                            });
                            Task.WhenAll(T_GenerateImageThumbV2);
                        }
                        else if (data[i].MessageType == "4")
                        {
                            data[i].Message = App._connectAPI.Url_Web + data[i].Message;
                            data[i].fileName = data[i].Message.Substring(data[i].Message.LastIndexOf("/") + 1);
                        }
                        // Server returns newest first, so inserting each row at index 0 leaves the
                        // list oldest-first with the newest message last, which is what GoBottom
                        // and UpdateMessageUnRead read.
                        CurrencyList.Insert(0, data[i]);
                    }
                    // After the whole page is inserted, the view scrolls to the newest message,
                    // which is the last row.
                    GoBottom?.Execute(CurrencyList.LastOrDefault());

                    // IsHaveData lets LoadMoreMessage request older pages; an empty first page
                    // turns paging off.
                    IsHaveData = true;
                }
                else
                {
                    IsHaveData = false;
                }
                IsLoadingInit = false;
                // The read update runs on a worker thread once the list is complete, so it sees
                // the newest row as the last element.
                Task.Run(() =>
                {
                    UpdateMessageUnRead();
                });
                
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Loi " + ex.ToString());
                IsLoadingInit = false;
            }
        }

        /// <summary>
        /// Makes sure the local contact table is filled, then keeps its contents in DanhBas for
        /// OpenViewer.
        /// </summary>
        public async void getDanhBa()
        {
            try
            {
                //Update danh bạ
                if (App.IsDanhBa == false)
                {
                    List<DanhBaObject> lst = await App._connectAPI.DownLoadDanhBa();
                    if (lst != null && lst.Count > 0)
                    {
                        foreach (var item in lst)
                        {
                            if (!string.IsNullOrEmpty(item?.FullName))
                            {
                                // One leading space is removed from a name; names with more
                                // leading spaces keep the rest.
                                if (item.FullName.IndexOf(" ") == 0)
                                {

                                    item.FullName = item.FullName.Remove(0, 1);
                                }

                                // Contact avatars get the same "~" removal and web-root prefix as
                                // message avatars.
                                item.UrlImage = App._connectAPI.Url_Web + item.UrlImage?.Replace("~", "");
                            }

                        }
                        // The contact table is wiped and refilled from the server once per app
                        // run; App.IsDanhBa guards later visits.
                        danhbasqlite.DeleteAllAsync();
                        danhbasqlite.SaveItemAsync(lst);
                        App.IsDanhBa = true;
                    }
                }
                // The contacts are read back from SQLite whether or not a download happened on
                // this visit.
                List<DanhBaObject> lst_Temp = await danhbasqlite.GetItemsAsync();
                DanhBas = lst_Temp;
            }
            catch (Exception e)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Used for text sends made right after a row was added, so the last row at call time is
        /// that pending row.
        /// </summary>
        private void sendMessage(string imgFlag, string tbody)
        {
            sendMessage(imgFlag, tbody, CurrencyList?.LastOrDefault());
        }
        /// <summary>
        /// Resolves the notification title, makes sure the current user is in the member list, then
        /// hands off to SendMessageLast. pendingRow is the row that receives the outcome.
        /// </summary>
        private async void sendMessage(string imgFlag, string tbody, ListMessageDetail pendingRow)
        {
            try
            {
                // When GetTitleByImgFlag returns an empty string, the compose text is used as the
                // title. The title becomes the push body and the preview text saved in local
                // history.
                string title = _common.GetTitleByImgFlag(imgFlag);
                title = title == "" ? TextMessage : title;

                // Empty member list means group info has not loaded or is empty; the current user
                // is appended and the server is asked to confirm membership before the message is
                // sent.
                if (string.IsNullOrEmpty(listIdString))
                {
                    SoLuong += 1;
                    // With an empty list and user 34, listIdString becomes "34," until the
                    // server's reply replaces it.
                    listIdString += IDCrrrent.ToString() + ",";


                    string str = await App._connectAPI.CheckUserInGroup(Item.groupId, IDCrrrent, donviID);
                    if (!string.IsNullOrEmpty(str))
                    {
                        listIdString = str;
                        // When CheckUserInGroup returns null or empty, nothing is sent, and the
                        // pending row gets neither a MessageID nor the sended flag.
                        SendMessageLast(imgFlag, tbody, title, pendingRow);
                    }

                }
                else
                {
                    // Membership is checked by looking for ",id," in the comma-terminated id list
                    // with a comma prepended;
                    // if absent the user is added to the group first. With "12,34," and user 34
                    // the message goes straight out.
                    if (("," + listIdString).IndexOf("," + IDCrrrent + ",") == -1)
                    {
                        SoLuong += 1;
                        listIdString += IDCrrrent.ToString() + ",";

                        string str = await App._connectAPI.CheckUserInGroup(Item.groupId, IDCrrrent, donviID);
                        // This branch sends on any non-null reply, while the empty-list branch
                        // above also requires a non-empty one.
                        if (str != null)
                        {
                            listIdString = str;
                            SendMessageLast(imgFlag, tbody, title, pendingRow);
                        }

                    }
                    else
                    {
                        SendMessageLast(imgFlag, tbody, title, pendingRow);
                    }
                }


                // flag_check is reset after every send attempt, success or failure; the pickers
                // set it to 1 before leaving the app.
                App.flag_check = 0;
            }
            catch (Exception e)
            {
                App.flag_check = 0;
            }
        }
        /// <summary>
        /// Builds the push payload, posts the message to the group, writes the MessageID or the
        /// sended flag onto pendingRow, and then updates the group's entry in local history.
        /// </summary>
        private async void SendMessageLast(string imgFlag, string tbody, string title, ListMessageDetail pendingRow)
        {
            try
            {
                // The payload has a notification part (title, body, sound) and a data part. The
                // data part carries the fields that the sendMessage_CV handler reads on the
                // receiving side: groupId, text, imgFlag, fullName and avatar.
                ClassFirebase Fbase = new ClassFirebase();
                Fbase.notification = new objNotifis();
                Fbase.data = new objdata();

                // MessageID or the failure flag is written onto pendingRow, the optimistic row that
                // the caller added for this send.
                if (imgFlag == "0" && IsShowReply)
                {
                    // Replies are sent as name, quoted text and body joined by "☹", the same
                    // layout the receive and load paths split back apart.
                    tbody = FullName_Reply + "☹" + TextCopy + "☹" + TextMessage;
                    IsShowReply = false;
                    Fbase.data.isReplay = "1";
                }

                Fbase.notification.body = title;
                Fbase.notification.title = fullNameCurrent;
                Fbase.notification.sound = "default";
                // Media and file bodies are relative server paths, so the push payload gets the
                // web root prefixed; plain text (flag "0") goes as is.
                Fbase.data.text = imgFlag != "0" ? App._connectAPI.Url_Web + tbody : tbody;
                Fbase.data.imgFlag = imgFlag;
                Fbase.data.userID = IDCrrrent.ToString();
                Fbase.data.fullName = fullNameCurrent;
                Fbase.data.avatar = urlAvatarCurrent;
                Fbase.data.groupId = Item.groupId.ToString();
                Fbase.data.groupCode = Item.groupCode;
                Fbase.data.groupName = Item.groupName;
                Fbase.data.flagGroup = Item.FlagIDGroup.ToString();
                Fbase.data.logout = "No";
                // The compose box is cleared after tbody and the title have been captured but
                // before the server call, so the user can type again at once.
                if (imgFlag == "0") TextMessage = "";


                // With no group id there is nothing to post to, so the pending row is only marked
                // with sended.
                if (Item.groupId == 0)
                {
                    pendingRow.sended = true;
                }
                else
                {
                    ResultInsertMessage Rs_Message = await App._connectAPI.InsertMessageInGroup(IDCrrrent, donviID, IDCrrrent, listIdString, tbody, imgFlag, Item.groupId, Item.groupCode, Fbase);
                    if (Rs_Message != null)
                    {
                        // Once the row has a MessageID it can be matched by FnDeleteMessage, and
                        // IsShowDelete makes the delete option available.
                        pendingRow.MessageID = Rs_Message.MessageID;
                        pendingRow.IsShowDelete = true;

                        LichSuModel ItemExsits = await _historySQLite.GetItemAsync(Item.groupId);
                        var url_Icon = App._common.GetIconGroup(Item.groupCode, Item.groupId);

                        LichSuModel selectedItem = new LichSuModel();

                        selectedItem.message = title;
                        // The type code string ("0" to "4" in this class) is stored as a number in
                        // the history row.
                        selectedItem.imgFlag = Convert.ToInt32(imgFlag);
                        selectedItem.senderid = IDCrrrent;
                        selectedItem.receiverid = Item.senderid.ToString();
                        selectedItem.Avatar = url_Icon;
                        selectedItem.FullName = Item.groupName;
                        selectedItem.groupId = Item.groupId;
                        selectedItem.createDate = DateTime.Now.ToString();
                        selectedItem.groupCode = Item.groupCode;
                        selectedItem.groupName = Item.groupName;
                        selectedItem.messageid = Rs_Message.MessageID;
                        selectedItem.FlagIDGroup = Item.FlagIDGroup;
                        selectedItem.NotExist = 1;
                        // Metatitles holds the group name passed through RemoveUnicode, or an
                        // empty string when there is no name.
                        selectedItem.Metatitles = !string.IsNullOrEmpty(Item.groupName) ? App._common.RemoveUnicode(Item.groupName) : "";

                        // The local history keeps one row per group: update it when present,
                        // insert otherwise.
                        if (ItemExsits != null)
                        {
                            await _historySQLite.UpdateField(selectedItem);
                        }
                        else
                        {
                            await _historySQLite.SaveOneItemAsync(selectedItem);
                        }

                    }
                    else
                    {
                        // A null insert result leaves the row without a MessageID and marks it
                        // with sended.
                        pendingRow.sended = true;
                    }

                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }
        /// <summary>
        /// Runs on the worker task started in OnNavigatedTo. It raises the matching detail flag
        /// first, so the panel appears while its data is still loading.
        /// </summary>
        private async void GetDetails()
        {
            try
            {
                // The group code picks which linked item is loaded: "3" case file, "1" and "4"
                // directive, "5" document, "15" a flag only.
                switch (Item.groupCode)
                {
                    case "3":
                        {
                            IsChiTietHS = true;
                            ChiTietHoSo_Model obj_hs = await App._connectAPI.GetThongTinHoSo_BaoCao_ChiTiet(Item.FlagIDGroup.ToString());
                            if (obj_hs != null)
                                ChiTiet_HS = obj_hs;
                            break;
                        }
                    case "4":
                        {
                            IsChiTietCD = true;
                            // Codes "4" and "1" load the same directive detail through
                            // getDetail_ButPheVanBan.
                            var v = await App._connectAPI.getDetail_ButPheVanBan(Item.FlagIDGroup.ToString());
                            if (v != null)
                                ChiTiet_QuaTrinh = v;

                            break;
                        }
                    case "1":
                        {
                            IsChiTietCD = true;
                            var v = await App._connectAPI.getDetail_ButPheVanBan(Item.FlagIDGroup.ToString());
                            if (v != null)
                                ChiTiet_QuaTrinh = v;

                            break;
                        }
                    case "5":
                        {
                            IsChiTietVanBan = true;
                            var v = await App._connectAPI.getDetail_VanBan(Item.FlagIDGroup.ToString(), "O");
                            if (v != null)
                            {
                                // A date of 01/01/0001 is the DateTime default, so it is cleared
                                // to null rather than shown.
                                if (v.vbdi?.NgayVanBan?.ToString("dd/MM/yyyy") == "01/01/0001") v.vbdi.NgayVanBan = null;
                                if (v.vbden?.NgayVanBan?.ToString("dd/MM/yyyy") == "01/01/0001") v.vbden.NgayVanBan = null;

                                // The incoming document is preferred; the outgoing one is used
                                // only when there is no incoming one.
                                ChiTiet = (v.vbden != null ? v.vbden : v.vbdi);
                            }

                            break;
                        }
                    case "15":
                        {
                            IsChiTieu = true;
                            break;
                        }
                    default:
                        // Unknown codes only end the loading state; the same assignment after the
                        // switch covers the other cases.
                        IsLoadingDetail = false;
                        break;
                }
                IsLoadingDetail = false;
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }
        /// <summary>
        /// Shows the local image path as a pending row, uploads it with the "ChatImg_" prefix, and
        /// on success sends the returned relative path. An empty reply marks the row with sended.
        /// </summary>
        private async Task Image_Up(string path)
        {
            CurrencyList.Add(new ListMessageDetail() { Message = path, CreateDate = DateTime.Now, Avatar = urlAvatarCurrent, StrDate = DateTime.Now.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture), IsIncoming = true, MessageType = "1", IsGroup = true });
            GoBottom?.Execute(CurrencyList.LastOrDefault());
            var pendingRow = CurrencyList.LastOrDefault();

            string result = await App._connectAPI.UploadFile(path, "ChatImg_", false);
            if (!string.IsNullOrEmpty(result))
            {
                // The upload reply has its "~" removed, so "~/Upload/x.jpg" becomes
                // "/Upload/x.jpg". Only the push payload gets the web root prefixed.
                string urlAfter = result.Replace("~", "");
                sendMessage("1", urlAfter, pendingRow);
            }
            else
                pendingRow.sended = true;
        }
        private async Task Video_Up(string path)
        {
            string _folderNew = "";
            try
            {

                // CreateNewVideoPath gives the destination for the compressed copy; that copy is
                // uploaded, not the original recording.
                _folderNew = CreateDirectoryHelper.CreateNewVideoPath();

                // The local path and a thumbnail are shown at once as a pending row; failures
                // later mark that row.
                CurrencyList.Add(new ListMessageDetail() { Message = path, CreateDate = DateTime.Now, Avatar = urlAvatarCurrent, StrDate = DateTime.Now.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture), imageSource = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(path, 1), IsIncoming = true, MessageType = "2", IsGroup = true });
                GoBottom?.Execute(CurrencyList.LastOrDefault());
                var pendingRow = CurrencyList.LastOrDefault();

                // Compression and upload run off the calling thread; the caller returns once the
                // placeholder row is shown, so IsBusy in CM_ChooseVideo clears before the upload
                // ends.
                _ = Task.Run(async () =>
                {
                    if (await DependencyService.Get<IMobileFeature>().CompressVideo(path, _folderNew) == true)

                    {
                        string result = await App._connectAPI.UploadFile(_folderNew, "ChatVideo_", true);
                        if (string.IsNullOrEmpty(result) == false)
                        {
                            // The video and file upload replies are trimmed of their first and
                            // last character before use, unlike the image upload which only drops
                            // "~".
                            string urlAfter = result.Substring(1, result.Length - 2);
                            sendMessage("2", urlAfter, pendingRow);
                        }
                        else
                        {
                            pendingRow.sended = true;
                        }
                    }
                    else
                        pendingRow.sended = true;
                });


            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception choosing Video: " + e.ToString());
                IsBusy = false;
            }
        }
        /// <summary>
        /// Picks a file, checks that it is not empty and not too large, shows it as a pending row,
        /// uploads its bytes, and sends the returned path as a type "4" message.
        /// </summary>
        private async void sendFile()
        {
            try
            {
                App.flag_check = 1;
                var File_New = await CrossFilePicker.Current.PickFile();
                if (File_New == null)
                {
                    // A cancelled pick releases IsBusy and ends here; flag_check keeps the value
                    // set above.
                    IsBusy = false;
                    return;
                }
                // An empty or unreadable file is ignored without a message; only non-empty data
                // reaches the size check.
                if (File_New.DataArray != null && File_New.DataArray.Length != 0)
                {
                    if (App._common.CheckFileSize(File_New.DataArray) == true)
                    {
                        DateTime dateTime = DateTime.Now;
                        CurrencyList.Add(new ListMessageDetail() { Message = File_New.FilePath, CreateDate = dateTime, Avatar = urlAvatarCurrent, StrDate = dateTime.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture), IsIncoming = true, MessageType = "4", fileName = File_New.FileName, IsGroup = true });
                        GoBottom?.Execute(CurrencyList.LastOrDefault());
                        var pendingRow = CurrencyList.LastOrDefault();

                        string result = await App._connectAPI.UploadFileByte(File_New.FileName, File_New.DataArray);
                        if (string.IsNullOrEmpty(result) == false)
                        {
                            string urlAfter = result.Substring(1, result.Length - 2);
                            // The row's Message changes from the local path to the full server
                            // URL, so ItemTappedCommand's web-root check passes and the file can
                            // be downloaded.
                            pendingRow.Message = App._connectAPI.Url_Web + urlAfter;
                            sendMessage("4", urlAfter, pendingRow);
                        }
                        else
                        {
                            pendingRow.sended = true;
                        }


                    }
                    else
                    {
                        // CheckFileSize rejects the file; the toast states a 30 MB limit.
                        _common.Toast("File vượt quá dung lượng (<=30 MB)", 4000, 3, "style", "background");
                    }
                }

                IsBusy = false;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception choosing file: " + e.ToString());

                IsBusy = false;
            }
        }

        /// <summary>
        /// Deletes the message selected in ShowSelectMore after the user confirms. The row is
        /// changed only when the server's reply is a non-empty string.
        /// </summary>
        private async void FnDeleteMessage()
        {
            try
            {
                IsModalCopy = false;
                bool isConfirm = await _common.Confirm("Cảnh báo", "Tin nhắn này sẽ bị xóa vĩnh viễn khỏi cuộc trò chuyện. Bạn có muốn xóa?", "Đồng ý", "Hủy");
                if (isConfirm == true)
                {
                    // messageID comes from the selected row. A row whose send has not returned yet
                    // still has no server MessageID.
                    var responseChat = await App._connectAPI.DeleteMessage(Item.groupId, messageID, donviID, IDCrrrent);
                    if (!string.IsNullOrEmpty(responseChat))
                    {
                        // Only the first row with the matching MessageID is flagged as deleted,
                        // both here and in local history after the server confirms.
                        for (int i = 0; i < CurrencyList.Count; i++)
                        {
                            if (CurrencyList[i].MessageID == messageID)
                            {
                                CurrencyList[i].IsDelete = true;
                                break;
                            }
                        }

                        await _historySQLite.UpdateMessageDelete(messageID);


                    }
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Runs after the first load and after each push for this group. It uses the last row
        /// because the list is oldest-first.
        /// </summary>
        private async void UpdateMessageUnRead()
        {
            try
            {
                var lastF = CurrencyList?.LastOrDefault();
                if (lastF != null)
                {
                    // The server unread count is updated only when the last message came from
                    // someone else; local history is marked read either way.
                    if (lastF.senderID != IDCrrrent)
                    {
                        await App._connectAPI.UpdateMessageUnRead(IDCrrrent, donviID,Item.groupId);
                    }

                    await _historySQLite.UpdateRead(Item.groupId);
                }
            }
            catch (Exception E)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Builds ListViewer from a comma-terminated id list. "5,9," gives ids 5 and 9, and each
        /// contact whose UserID matches is added once per occurrence of its id.
        /// </summary>
        private void OpenViewer(string text)
        {
            IsLoadingInit = true;
            ListViewer = new ObservableCollection<DanhBaObject>();
            if (!string.IsNullOrEmpty(text))
            {
                // The trailing comma leaves an empty last entry, which the check below skips.
                string[] indx = text.Split(',');
                if (DanhBas?.Count > 0)
                {
                    foreach (string inx_Crr in indx)
                    {
                        if (!string.IsNullOrEmpty(inx_Crr))
                        {
                            // Each non-empty entry of the viewer list must parse as a long; empty
                            // entries from the trailing comma are skipped.
                            long inx = long.Parse(inx_Crr);
                            foreach (var item2 in DanhBas)
                            {
                                if (item2.UserID == inx)
                                {
                                    ListViewer.Add(item2);
                                }
                            }
                        }
                    }
                }

                // The current user is not looked up in the contact list; they are added separately
                // when their own id appears among the viewers.
                if (text.Contains(IDCrrrent.ToString() + ","))
                {
                    ListViewer.Add(new DanhBaObject
                    {
                        FullName = fullNameCurrent,
                        UrlImage = urlAvatarCurrent
                    });
                }

            }
            // IsLoadingInit is raised and cleared around the lookup, which runs synchronously on
            // the calling thread.
            IsLoadingInit = false;
        }
        /// <summary>
        /// Call when the page is torn down; without it, the MessagingCenter subscriptions would
        /// keep this view model receiving pushes.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            // Both subscriptions from the constructor are removed here so a destroyed screen stops
            // reacting to pushes.
            MessagingCenter.Unsubscribe<objdata>(this, "sendMessage_CV");
            MessagingCenter.Unsubscribe<string>(this, "reloadData_CV");
        }
    }
}
