/*
 * Runs a one-to-one chat screen. OnNavigatedTo takes the conversation from the "infoUser"
 * parameter and loads the first page of messages into CurrencyList. In parallel it looks up the
 * private group id, refreshes the cached contact list and checks whether the other user is online.
 * Outgoing text, images, videos and files are first appended as local rows and scrolled into view
 * through GoBottom; media and files are then uploaded, and sendMessageAsync inserts the message on
 * the server, writes the returned MessageID onto the row and updates the conversation history.
 * Incoming messages arrive through the "sendMessage" MessagingCenter subscription set up by
 * Register, and "reloadData" rebuilds the list; Destroy removes both subscriptions. Message kinds
 * are string codes ("0" text, "1" image, "2" video, "4" file), and a text containing ☹ is split by
 * CheckIsReply into reply name, quoted text and message.
 */
using Newtonsoft.Json;
using Plugin.Clipboard;
using Plugin.Connectivity;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media.Abstractions;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Interfaces;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.Media;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.Models.SQLite.LichSuChats;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    /// <summary>
    /// Trang chat với người khác
    /// </summary>
    public class ChatingPrivatedViewModel : ViewModelBase
    {
        #region Khai báo
        /// <summary>
        /// Shows the message action modal. ShowSelectMore sets it true, and the copy, share,
        /// ClickChuyenTiep, reply, delete and close actions set it back to false.
        /// </summary>
        private bool _isModalCopy;
        /// <summary>
        /// Set true by GetCheckOnline once the other user appears in the server's online list;
        /// nothing in this class sets it back to false.
        /// </summary>
        private bool _isOnline;
        public bool IsOnline
        {
            get { return _isOnline; }
            set { SetProperty(ref _isOnline, value); }
        }
        public bool IsModalCopy
        {
            get { return this._isModalCopy; }
            set { this.SetProperty(ref this._isModalCopy, value, nameof(this.IsModalCopy)); }
        }
        /// <summary>
        /// True when the selected message was sent by the current user (senderID equals IDCrrrent),
        /// false otherwise; only ShowSelectMore sets it.
        /// </summary>
        private bool _isOption;
        public bool IsOption
        {
            get { return this._isOption; }
            set { this.SetProperty(ref this._isOption, value, nameof(this.IsOption)); }
        }
        /// <summary>
        /// While true, the next text send is wrapped as a reply: OnClick_SendMessage copies
        /// FullName_Reply and TextCopy into the local row, and sendMessageAsync builds the
        /// ☹-separated body and then clears this flag.
        /// </summary>
        private bool _isShowReply;
        public bool IsShowReply
        {
            get { return this._isShowReply; }
            set { this.SetProperty(ref this._isShowReply, value, nameof(this.IsShowReply)); }
        }
        /// <summary>
        /// Starts true. ReplyMessage sets it false while a reply is being composed, and sending or
        /// closing the modal sets it back to true.
        /// </summary>
        private bool _isControlFile = true;
        public bool IsControlFile
        {
            get { return this._isControlFile; }
            set { this.SetProperty(ref this._isControlFile, value, nameof(this.IsControlFile)); }
        }
        /// <summary>
        /// Picker for several photos or videos at once, used only by CM_SelectPhoto.
        /// </summary>
        IMultiMediaPickerService multiMediaPickerService;
        /// <summary>
        /// Name and avatar of the signed-in user, read once when the view model is built and
        /// stamped on each outgoing row and push payload.
        /// </summary>
        string fullNameCurrent = App._appSetting.FullName;
        string urlAvatarCurrent = App._appSetting.URLAvatar;
        /// <summary>
        /// The conversation shown on this page. OnNavigatedTo replaces it from the "infoUser"
        /// parameter, and its senderid, FullName, Avatar and groupId identify the other user in the
        /// server and history calls.
        /// </summary>
        LichSuModel Item = new LichSuModel();
        /// <summary>
        /// Executed with the row to scroll to. It is assigned from outside this class, and most
        /// calls use ?. so a null value just skips the scroll.
        /// </summary>
        public ICommand GoBottom;


        /// <summary>
        /// Loaders insert each server item at index 0, reversing the server's order, while new
        /// sends and receipts are appended at the end, which is where GoBottom scrolls after each
        /// change.
        /// </summary>
        private ObservableCollection<ListMessageDetail> _currencyList;
        /// <summary>
        /// nội dung tin nhắn
        /// <summary>
        public ObservableCollection<ListMessageDetail> CurrencyList
        {
            get { return this._currencyList; }
            set { this.SetProperty(ref this._currencyList, value, nameof(this.CurrencyList)); }
        }

        /// <summary>
        /// Bound to the input box. sendMessageAsync reads it for the notification title and the
        /// reply body, and clears it only for text sends.
        /// </summary>
        private string _textMessage;
        /// <summary>
        /// Nội dung sẽ gởi
        /// </summary>
        public string TextMessage
        {
            get { return _textMessage; }
            set { SetProperty(ref _textMessage, value); }
        }
        /// <summary>
        /// Text or URL of the message chosen in ShowSelectMore. Copy, share and ClickChuyenTiep use
        /// it, and it becomes the quoted part of a reply.
        /// </summary>
        private string _textCopy;
        public string TextCopy
        {
            get { return _textCopy; }
            set { SetProperty(ref _textCopy, value); }
        }
        /// <summary>
        /// Loại tin nhắn message: 0, hình ảnh: 1, Video: 2
        /// <summary>
        private string _messgeType;
        /// <summary>
        /// Flag loại tin nhắn
        /// <summary>
        public string messgeType
        {
            get { return _messgeType; }
            set { SetProperty(ref _messgeType, value); }
        }
        /// <summary>
        /// Filled from the selected row's FullName in ShowSelectMore and used as the first ☹ part
        /// of a reply body.
        /// </summary>
        private string _fullName_Reply;
        /// <summary>
        /// tên người gửi tin nhắn reply
        /// </summary>
        public string FullName_Reply
        {
            get { return _fullName_Reply; }
            set { SetProperty(ref _fullName_Reply, value); }
        }


        #endregion

        #region Variables
        /// <summary>
        /// Current user and unit ids, read once at construction and sent with every server call.
        /// </summary>
        private long IDCrrrent = App._appSetting.UserID;
        private long donviID = App._appSetting.DonViID;
        /// <summary>
        /// Id of the private conversation group. It comes from Item.groupId when positive and is
        /// overwritten by GetToken; while it is 0, sendMessageAsync marks new rows as sended
        /// without inserting them.
        /// </summary>
        private long groupID = 0;
        /// <summary>
        /// MessageID of the row selected in ShowSelectMore; this is the message FnDeleteMessage
        /// deletes.
        /// </summary>
        private long messageID = 0;
        /// <summary>
        /// Paging offset: GetMessageOnServer resets it to 0, and each LoadMoreMessage adds 20
        /// before requesting the next page.
        /// </summary>
        private int _pageIndex = 0;

        /// <summary>
        /// Sender of the selected row, compared with IDCrrrent in ShowSelectMore to choose which
        /// options to show.
        /// </summary>
        private long? senderID = 0;
        /// <summary>
        /// Local stores for contacts and conversation history, plus the shared helper used for
        /// toasts, dialogs, camera and reply parsing.
        /// </summary>
        readonly IDanhBaSQLite danhbasqlite;
        readonly IHistorySQLite _historySQLite;
        readonly ICommon _common;
        #endregion

        #region Contructors
        /// <summary>
        /// Subscribes to MessagingCenter immediately through Register, so the matching Unsubscribe
        /// calls in Destroy must run when the page goes away.
        /// </summary>
        public ChatingPrivatedViewModel(INavigationService navigationService, IHistorySQLite historySQLite, IDanhBaSQLite _danhbasqlite, ICommon common, IMultiMediaPickerService MultiMediaPickerService) : base(navigationService)
        {
            _historySQLite = historySQLite;
            danhbasqlite = _danhbasqlite;            
            _common = common;
            multiMediaPickerService = MultiMediaPickerService;
            Register();
        }

        /// <summary>
        /// Nothing loads unless the "infoUser" parameter is present. GetMessageOnServer starts
        /// without being awaited. The group lookup, contact refresh and online check start together
        /// on a worker thread, so none of them can rely on the others having finished. An exception
        /// raised directly in this block is swallowed.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.ContainsKey("infoUser"))
                {
                    Item = (LichSuModel)parameters["infoUser"];

                    Title = Item.FullName;
                    // A zero or negative groupId leaves groupID at 0 until GetToken supplies one.
                    if (Item.groupId > 0)
                    {
                        groupID = Item.groupId;
                    }

                    GetMessageOnServer();
                    Task.Run(() => {
                        GetToken();
                        getDanhBa();
                        GetCheckOnline();
                    });
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Quay lại trang trước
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

        /// <summary>
        /// Closed Copy modal
        /// </summary>
        public Command ClickCloseModalCopy
        {
            get
            {
                // Closing the modal also cancels a pending reply and brings the file controls
                // back.
                return new Command(() =>
                {
                    IsModalCopy = false;
                    IsShowReply = false;
                    IsControlFile = true;
                });
            }
        }

        /// <summary>
        /// Copy Text
        /// </summary>
        public Command ClickCopyText
        {
            get
            {
                return new Command(async () =>
                {
                    IsModalCopy = false;
                    // TextCopy holds the selected message's text, set in ShowSelectMore.
                    CrossClipboard.Current.SetText(TextCopy);
                    _common.Toast("Đã sao chép", 2000, ThongBao.MessageType.Success, "", "");
                });
            }
        }

        /// <summary>
        /// Chuyển tiếp
        /// </summary>
        public Command ShareApp
        {
            get
            {
                // Hands the selected text to the platform share sheet through Xamarin.Essentials.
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
        /// xóa message
        /// </summary>
        public Command DeleteMessage
        {
            get
            {
                // FnDeleteMessage is not awaited; it shows its own confirmation dialog.
                return new Command(() =>
                {
                    FnDeleteMessage();

                });
            }
        }

        /// <summary>
        /// Gửi Nội Dung
        /// </summary>
        public Command OnClick_SendMessage
        {
            get
            {
                return new Command(() =>
                {
                    // IsBusy drops a second tap while this one runs. It is reset at the end, so
                    // the guard only covers the work up to sendMessageAsync's first await.
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    bool _isReply = false;
                    string _fullNameReply = "";
                    string _textReply = "";
                    IsControlFile = true;
                    // An empty box adds and sends nothing, but IsControlFile is still reset.
                    if (!string.IsNullOrEmpty(TextMessage))
                    {
                        // The reply fields are copied into the local row here. sendMessageAsync
                        // reads IsShowReply, FullName_Reply and TextCopy again to build the server
                        // body, so they must not change in between.
                        if (IsShowReply)
                        {
                            _isReply = true;
                            _fullNameReply = FullName_Reply;
                            _textReply = TextCopy;
                        }
                        // The row is added before the server call so it shows at once. It has no
                        // MessageID until sendMessageAsync writes the one the server returns.
                        CurrencyList.Add(new ListMessageDetail()
                        {
                            Message = TextMessage,
                            CreateDate = DateTime.Now,
                            Avatar = urlAvatarCurrent,
                            StrDate = DateTime.Now.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture),
                            FullName = fullNameCurrent,
                            senderID = IDCrrrent,
                            IsIncoming = true,
                            MessageType = "0",
                            IsReply = _isReply,
                            FullNameReply = _fullNameReply,
                            TextReply = _textReply
                        });

                        // đi tới dòng từ tin nhắn cuối cùng
                        GoBottom?.Execute(CurrencyList.LastOrDefault());

                        // The short overload targets the last row, which is the one just appended.
                        sendMessageAsync("0", TextMessage);
                    }
                    // Released while sendMessageAsync may still be waiting on the server insert.
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Chuyễn tiếp
        /// </summary>
        public Command ClickChuyenTiep
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    // Forwards the selected message to ChatSharedImageView with TextCopy as
                    // "myUrl" and messgeType as "img"; IsModalCopy is cleared only after the
                    // navigation call returns.
                    var route = new Uri("/ChatSharedImageView", UriKind.Relative);
                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("myUrl", TextCopy);
                    navigationParams.Add("img", messgeType);
                    await NavigationService.NavigateAsync(route, navigationParams);
                    IsModalCopy = false;
                    IsBusy = false;
                });
            }
        }

        #region Camera
        public Command CM_TakeImage
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    // App.flag_check is set to 1 before the camera or a picker opens, and
                    // sendMessageAsync sets it back to 0 when a send finishes.
                    App.flag_check = 1;
                    // A null photo sends nothing and only releases IsBusy.
                    MediaFile photo = await _common.TakePhoto();
                    if (photo != null)
                    {
                        await Image_Up(photo.Path);
                    }
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// mở file theo kiểu mulity
        /// </summary>
        public Command CM_SelectPhoto
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    
                    App.flag_check = 1;
                    var mediaFiles = await multiMediaPickerService.PickPhotosAsync();

                    if (mediaFiles != null && mediaFiles.Count > 0)
                    {
                        foreach (var file in mediaFiles)
                        {
                            // Images go to Image_Up one at a time. Other items count as video only
                            // when the path ends in mov or mp4, in any letter case; anything else
                            // is skipped. For example, "/a/Clip.MOV" gives "clip.mov", then "mov",
                            // and goes to Video_Up.
                            if (file.Type.Equals(MediaFileType.Image))
                            {
                                
                                await Image_Up(file.Path);
                            }
                            else
                            {
                                string fileName = file.Path?.Split('/').Last().ToLower();
                                if (fileName.Split('.').Last().ToLower() == "mov" || fileName.Split('.').Last().ToLower() == "mp4")
                                {
                                    // Video_Up returns once its row is added, so the next file is
                                    // handled while the previous video is still compressing and
                                    // uploading.
                                    await Video_Up(file.Path);
                                }
                            }
                        }
                    }

                    IsBusy = false;
                });
            }
        }

        public Command CM_ChooseVideo
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    App.flag_check = 1;
                    // A null result from TakeVideo sends nothing.
                    var videoFile = await _common.TakeVideo();
                    if(videoFile != null)
                    {
                        await Video_Up(videoFile.Path);
                    }
                    IsBusy = false; 
                });
            }
        }

        public Command CM_ChooseFile
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        App.flag_check = 1;
                        var file = await CrossFilePicker.Current.PickFile();
                        // IsBusy is reset here because this path returns before the shared reset
                        // below.
                        if (file == null)
                        {
                            IsBusy = false;
                            return;
                        }
                        
                        // A file with no bytes is ignored. CheckFileSize decides whether the bytes
                        // are small enough, and a rejected file only produces a toast.
                        if (file.DataArray != null && file.DataArray.Length > 0)
                        {
                            if (App._common.CheckFileSize(file.DataArray))
                            {
                                DateTime dateTime = DateTime.Now;
                                // The row first holds the local FilePath, so ItemTappedCommand
                                // ignores taps on it until the URL is written below; it appears in
                                // the list before the upload starts.
                                CurrencyList.Add(new ListMessageDetail()
                                {
                                    Message = file.FilePath,
                                    CreateDate = dateTime,
                                    Avatar = urlAvatarCurrent,
                                    StrDate = dateTime.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture),
                                    IsIncoming = true,
                                    MessageType = "4",
                                    fileName = file.FileName,


                                });

                                // đi tới dòng từ tin nhắn cuối cùng
                                GoBottom?.Execute(CurrencyList.LastOrDefault());
                                // The row is captured right after adding it, so rows added later
                                // don't change which row receives the upload result.
                                var fileRow = CurrencyList.LastOrDefault();

                                // tải file lên
                                string subPath = await App._connectAPI.UploadFileByte(file.FileName, file.DataArray);

                                if (!string.IsNullOrEmpty(subPath))
                                {
                                    // Drops the first and last characters of the upload result.
                                    // For example, a length-8 result made of /f/a.b wrapped in
                                    // quotes gives Substring(1, 6), that is /f/a.b. The row
                                    // displays Url_Web plus that path, while the server insert
                                    // receives the bare path.
                                    string subFullPath = subPath.Substring(1, subPath.Length - 2);
                                    fileRow.Message = App._connectAPI.Url_Web + subFullPath;
                                    sendMessageAsync("4", subFullPath, fileRow);
                                }
                                else
                                {
                                    // A failed upload leaves the local path in Message and sets
                                    // sended on the row instead of sending.
                                    fileRow.sended = true;
                                }
                            }
                            else
                                _common.Toast("File vượt quá dung lượng (<=30 MB)", 4000, 3, "style", "background");
                        }

                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        Console.WriteLine("Exception choosing file: " + ex.ToString());
                    }

                });
            }
        }
        #endregion

        /// <summary>
        /// trả lời tin nhắn
        /// </summary>
        public Command ReplyMessage
        {
            get
            {
                // Toggles reply mode, so a second tap cancels it; the file controls stay hidden
                // either way until a send or close brings them back.
                return new Command(() =>
                {
                    IsModalCopy = false;
                    IsShowReply = !IsShowReply;
                    IsControlFile = false;
                });
            }
        }


        /// <summary>
        /// Tải thêm tin nhắn khi cuộn đến đầu
        /// </summary>
        public Command LoadMoreMessage
        {
            get
            {
                // Fetches under IsLoading rather than IsBusy.
                return new Command(async () =>
                {
                    try
                    {
                        IsLoading = true;
                        // The offset advances by 20 before the request and is not rolled back when
                        // the page comes back empty.
                        _pageIndex += 20;
                        // The same request as GetMessageOnServer with the advanced offset, so each
                        // call asks for the next page.
                        var laydanhsach = await App._connectAPI.GetListMessageByUserID(IDCrrrent, donviID, Item.senderid, 0, "6", _pageIndex);

                        if (laydanhsach?.Count > 0)
                        {
                            foreach (var message in laydanhsach)
                            {
                                // Each row gets the same preparation as in GetMessageOnServer,
                                // except that ViewerNumber is always cleared, so these rows never
                                // show IsSeem.
                                message.ViewerNumber = 0;
                                message.IsShowDelete = true;
                                // Server avatar paths lose "~" and get Url_Web prepended; a null
                                // Avatar yields Url_Web alone.
                                message.Avatar = App._connectAPI.Url_Web + message.Avatar?.Replace("~", "");
                                message.StrDate = message.CreateDate.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture);
                                if (message.senderID == IDCrrrent)
                                {
                                    message.IsIncoming = true;
                                    message.FullName = fullNameCurrent;
                                }
                                else
                                {
                                    message.IsIncoming = false;
                                    message.FullName = Item.FullName;
                                }

                                if (message.MessageType == "0")
                                {
                                    // A text containing ☹ is a reply. It is split only when
                                    // CheckIsReply returns at least three parts, used as name,
                                    // quoted text and message; otherwise the text stays as
                                    // received.
                                    if (message.Message.IndexOf("☹") != -1)
                                    {
                                        string[] arrayReply = _common.CheckIsReply(message.Message);
                                        if (arrayReply != null && arrayReply.Length > 2)
                                        {
                                            message.IsReply = true;
                                            message.FullNameReply = arrayReply[0];
                                            message.TextReply = arrayReply[1];
                                            message.Message = arrayReply[2];
                                        }

                                    }
                                }
                                else if (message.MessageType == "1")
                                {
                                    message.Message = App._connectAPI.Url_Web + message.Message;
                                }
                                else if (message.MessageType == "2")
                                {
                                    message.Message = App._connectAPI.Url_Web + message.Message;

                                    var taskVideo = Task.Run(() =>
                                    {
                                        var thumbnailVideo = DependencyService.Get<IThumbnailVideo>();
                                        message.imageSource = thumbnailVideo.GenerateThumbImage(message.Message, 1);
                                    });
                                    Task.WhenAll(new[] { taskVideo });
                                }
                                else if(message.MessageType == "4")
                                {
                                    message.Message = App._connectAPI.Url_Web + message.Message;
                                    // The file name is everything after the last "/", so
                                    // ".../Upload/report.pdf" gives "report.pdf".
                                    message.fileName = message.Message.Substring(message.Message.LastIndexOf("/") + 1);
                                }



                                // Inserting each row at index 0 places the page above the rows
                                // already shown, with the server's first item ending lowest in the
                                // batch.
                                CurrencyList.Insert(0, message);
                            }

                            // Scrolls to the row just above the ones shown before. With 20 rows
                            // already shown, _pageIndex 20 and 20 rows loaded, Count is 40 and the
                            // index is 40 - 20 - 1 = 19, the lowest row of the new batch. The
                            // arithmetic assumes every page held 20 rows.
                            GoBottom.Execute(CurrencyList[CurrencyList.Count - _pageIndex - 1]);
                            IsLoading = false;
                            IsHaveData = true;
                        }
                        else
                        {
                            // A null or empty page sets IsHaveData to false.
                            IsHaveData = false;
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
        /// Tương tác tin nhắn
        /// </summary>
        public Command ItemTappedCommand
        {
            get
            {
                // Acts on a tapped row by MessageType: images open ChatModalImageView, videos open
                // Modal_ViewMedia with a one-item list at position 0, files are downloaded or
                // opened, and "scrollToMessage" scrolls to a quoted message.
                return new Command<ListMessageDetail>(async (row) =>
                {
                    // The keyboard is hidden on every tap, even when IsBusy makes the command
                    // return early.
                    DependencyService.Get<IHideKeyboard>().OnHide(true);

                    try
                    {
                        if (IsBusy)
                            return;
                        IsBusy = true;
                        if (row.MessageType == "1")
                        {
                            var route = new Uri("/ChatModalImageView", UriKind.Relative);
                            var navigationParams = new NavigationParameters();
                            navigationParams.Add("myUrl", row.Message);
                            await NavigationService.NavigateAsync(route, navigationParams);
                        }
                        else if (row.MessageType == "2")
                        {
                            var route = new Uri("/Modal_ViewMedia", UriKind.Relative);
                            var navigationParams = new NavigationParameters();
                            var arrUrl = new List<string>();
                            arrUrl.Add(row.Message);
                            navigationParams.Add("ImgURL", arrUrl);
                            navigationParams.Add("Pos", 0);
                            await NavigationService.NavigateAsync(route, navigationParams);
                        }
                        else if(row.MessageType == "4")
                        {
                            // A file row that still holds a local path, because its upload has not
                            // finished or did not succeed, contains no Url_Web, so the tap is
                            // ignored.
                            if (row.Message.IndexOf(App._connectAPI.Url_Web) == -1)
                            {
                                IsBusy = false;
                                return;
                            }
                            if(!row.IsDownloaded)
                            {
                                // The first tap on a file starts a download. The callbacks below
                                // update the row's IsDownloading, IsDownloaded, FileDownload and
                                // ProccessCurrent, and IsBusy is released without waiting for the
                                // download to end.
                                var downloader = FileManager.Plugin.CrossFileManager.Current.CreateFileDownload(row.Message);
                                downloader.FileDownloadCallback += (object filedata, FileManager.Plugin.Abstractions.FileResultStatus obj) =>
                                {
                                    FileManager.Plugin.Abstractions.IDownloadFile file = filedata as FileManager.Plugin.Abstractions.IDownloadFile;
                                    // Only Downloading, Cancelled and DoneDownloading change the
                                    // row. A decompression error shows a toast, and the remaining
                                    // states leave the flags as they were.
                                    switch (obj.StatusCode)
                                    {
                                        case FileManager.Plugin.Abstractions.FileStatus.Downloading:
                                            row.IsDownloading = true;
                                            break;
                                        case FileManager.Plugin.Abstractions.FileStatus.DownloadDecompressionError:
                                            App._common.Toast("Tải file không thành công", 3000, 3, "style", "background");
                                            break;
                                        case FileManager.Plugin.Abstractions.FileStatus.Cancelled:
                                            
                                            row.IsDownloading = false;
                                            row.FileDownload = null;
                                            break;
                                        // A finished download: the row is marked downloaded and
                                        // keeps the file handle used to open it.
                                        case FileManager.Plugin.Abstractions.FileStatus.DoneDownloading:
                                            row.IsDownloaded = true;
                                            row.IsDownloading = false;
                                            row.FileDownload = file;
                                            break;
                                        case FileManager.Plugin.Abstractions.FileStatus.DownloadError:
                                            break;
                                        case FileManager.Plugin.Abstractions.FileStatus.Failed:
                                            break;
                                        case FileManager.Plugin.Abstractions.FileStatus.NotFound:
                                            break;
                                    }
                                };
                                downloader.FileDownloadProgress += (object filedata, FileManager.Plugin.Abstractions.FileResultProgress obj) =>
                                {
                                    FileManager.Plugin.Abstractions.FileResultProgress file = obj as FileManager.Plugin.Abstractions.FileResultProgress;
                                    // Percentage is truncated to an int, so 42.7 becomes 42.
                                    row.ProccessCurrent = (int)file.Percentage;
                                };
                                FileManager.Plugin.CrossFileManager.Current.StartDownloadFile(downloader);

                            } else
                            {
                                // Later taps open the file at FileDownload's DestinationPathName
                                // on the main thread; a null viewer or FileDownload makes the ?.
                                // calls do nothing.
                                App.flag_check = 1;
                                row.IsDownloaded = true;
                                Device.BeginInvokeOnMainThread((() => {
                                    App._dependency.DocumentViewer()?.ShowDocumentFile(row?.FileDownload?.DestinationPathName);
                                }));
                            }
                           
                        }
                        else if (row.MessageType == "scrollToMessage")
                        {
                            // Searches from the top for the first row whose Message contains the
                            // tapped row's TextReply, so with repeated text the earliest match
                            // wins.
                            foreach (var message in CurrencyList)
                            {
                                if(message.Message.IndexOf(row.TextReply) != -1)
                                {
                                    GoBottom?.Execute(message);
                                    break;
                                }
                            }
                        }
                        IsBusy = false;
                    }
                    catch (Exception e)
                    {
                        IsBusy = false;
                        Debugger.Break();
                    }
                });
            }
        }

        public ICommand ShowSelectMore
        {
            get
            {
                // Records the chosen row's name, text, MessageID, sender and type for the modal's
                // actions, then chooses which options to offer.
                return new Command<ListMessageDetail>(item =>
                {
                    if(IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    FullName_Reply = item.FullName;
                    TextCopy = item.Message;
                    messageID = item.MessageID;
                    senderID = item.senderID;
                    messgeType = item.MessageType;
                    // Own messages get IsOption true and leave IsOption_Replay as it was. Messages
                    // from the other user get IsOption false, with reply offered only for text. In
                    // both cases copy is offered only when MessageType is not 1, 2 or 4.
                    if (senderID == IDCrrrent)
                    {

                        IsOption = true;
                        if (item.MessageType == "1" || item.MessageType == "2" || item.MessageType == "4")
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
                });
            }
        }

        /// <summary>
        /// Both subscriptions are tied to this instance and stay active until Destroy removes them.
        /// </summary>
        public void Register()
        {
            MessagingCenter.Subscribe<objdata>(this, "sendMessage", (listItem) =>
            {
                // Only messages from this conversation's user and the same group are shown.
                // groupId must parse as a number, because long.Parse throws otherwise.
                if (Item.senderid.ToString() == listItem.userID && groupID == long.Parse(listItem.groupId))
                {
                    var fileName = "";
                    ImageSource imageSource = "";
                    // Files take their name from the text after the last "/", and videos get a
                    // thumbnail generated synchronously inside this callback.
                    if (listItem.imgFlag == "4")
                    {
                        fileName = listItem.text.Substring(listItem.text.LastIndexOf("/") + 1);
                    }
                    else if (listItem.imgFlag == "2")
                    {
                        var thumbnailVideo = DependencyService.Get<IThumbnailVideo>();
                        imageSource = thumbnailVideo.GenerateThumbImage(listItem.text, 1);
                    }

                    bool _isReply = false;
                    string _fullNameReply = "";
                    string _textReply = "";

                    // The same ☹ reply split the loaders use, applied to the incoming text before
                    // it goes into the row.
                    if (listItem.text.IndexOf("☹") != -1)
                    {
                        string[] arrayReply = _common.CheckIsReply(listItem.text);
                        if (arrayReply != null && arrayReply.Length > 2)
                        {
                            _isReply = true;
                            _fullNameReply = arrayReply[0];
                            _textReply = arrayReply[1];
                            listItem.text = arrayReply[2];
                        }

                    }

                    var model = new ListMessageDetail()
                    {
                        Message = listItem.text,
                        CreateDate = DateTime.Now,
                        Avatar = Item.Avatar,
                        MessageType = listItem.imgFlag,
                        StrDate = DateTime.Now.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture),
                        FullName = Item.FullName,
                        fileName = fileName,
                        imageSource = imageSource,
                        IsIncoming = false,
                        IsReply = _isReply,
                        FullNameReply = _fullNameReply,
                        TextReply = _textReply
                    };
                    // The incoming row goes at the end; then the conversation is marked read and
                    // the list scrolls to that row with FlagReceiMessage set.
                    CurrencyList.Add(model);
                    UpdateMessageUnRead(groupID);

                    // đi tới dòng từ tin nhắn cuối cùng
                    var selectMessageItem = CurrencyList[CurrencyList.Count() - 1];
                    selectMessageItem.FlagReceiMessage = true;
                    GoBottom?.Execute(selectMessageItem);
                }
            }, null);

            MessagingCenter.Subscribe<string>(this, "reloadData", (sender) =>
            {
                // Reload requests are ignored while offline or while another command holds IsBusy.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return;
                }
                if (IsBusy)
                    return;
                IsBusy = true;
                // The list is dropped and rebuilt by GetMessageOnServer. Because that call is not
                // awaited, IsBusy is cleared while the reload is still running.
                CurrencyList = null;
                GetMessageOnServer();
                IsBusy = false;
            }, null);
        }
        #endregion

        #region methods
        /// <summary>
        /// Loads the first page (offset 0) into a fresh CurrencyList that replaces whatever was
        /// shown, then marks the conversation read. Errors only reset IsLoadingInit and are written
        /// to the console.
        /// </summary>
        public async void GetMessageOnServer()
        {

            CurrencyList = new ObservableCollection<ListMessageDetail>();
            try
            {
                IsLoadingInit = true;
                _pageIndex = 0;
                var listMessage = await App._connectAPI.GetListMessageByUserID(IDCrrrent, donviID, Item.senderid, 0, "6", _pageIndex);
                if (listMessage != null && listMessage.Count > 0)
                {
                    // Items are handled in server order and each is inserted at index 0, so the
                    // server's first item ends up as the last row of the list.
                    for(int i =0; i< listMessage.Count; i++)
                    {
                        listMessage[i].Avatar = App._connectAPI.Url_Web + listMessage[i].Avatar?.Replace("~", "");

                        // Only that first item keeps ViewerNumber, and it is flagged IsSeem when
                        // ViewerNumber is above 0; every later item has it cleared.
                        if (i > 0)
                        {
                            listMessage[i].ViewerNumber = 0;
                        }
                        else
                        {
                            if (listMessage[i].ViewerNumber > 0)
                            {
                                listMessage[i].IsSeem = true;
                            }
                        }

                        listMessage[i].StrDate = listMessage[i].CreateDate.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture);
                        // Rows from IDCrrrent are marked IsIncoming and named after the current
                        // user; the rest take the conversation's FullName.
                        if (listMessage[i].senderID == IDCrrrent)
                        {
                            listMessage[i].IsIncoming = true;
                            listMessage[i].FullName = fullNameCurrent;
                        }
                        else
                        {
                            listMessage[i].IsIncoming = false;
                            listMessage[i].FullName = Item.FullName;
                        }

                        if(listMessage[i].MessageType == "0")
                        {
                            if (listMessage[i].Message.IndexOf("☹") != -1)
                            {
                                string[] arrayReply = _common.CheckIsReply(listMessage[i].Message);
                                if(arrayReply != null && arrayReply.Length > 2)
                                {
                                    listMessage[i].IsReply = true;
                                    listMessage[i].FullNameReply = arrayReply[0];
                                    listMessage[i].TextReply = arrayReply[1];
                                    listMessage[i].Message = arrayReply[2];
                                }
                                
                            }
                        } else if (listMessage[i].MessageType == "1")
                        {
                            listMessage[i].Message = App._connectAPI.Url_Web + listMessage[i].Message;
                        }
                        else if(listMessage[i].MessageType == "2")
                        {
                            listMessage[i].Message = App._connectAPI.Url_Web + listMessage[i].Message;

                            // The thumbnail is built on a worker thread and awaited at once, so i
                            // does not advance while the lambda reads listMessage[i].
                            var taskVideo = Task.Run(() =>
                            {
                                var thumbnailVideo = DependencyService.Get<IThumbnailVideo>();
                                listMessage[i].imageSource = thumbnailVideo.GenerateThumbImage(listMessage[i].Message, 1);
                            });
                            await Task.WhenAll(new[] { taskVideo });
                        }
                        else if (listMessage[i].MessageType == "4")
                        {
                            listMessage[i].Message = App._connectAPI.Url_Web + listMessage[i].Message;
                            listMessage[i].fileName = listMessage[i].Message?.Substring(listMessage[i].Message.LastIndexOf("/") + 1);
                        }

                        // Every loaded row gets IsShowDelete; a row sent from this page gets it
                        // only once the server returns its MessageID.
                        listMessage[i].IsShowDelete = true;

                        CurrencyList.Insert(0, listMessage[i]);
                    }

                    // đi tới dòng từ tin nhắn cuối cùng
                    GoBottom?.Execute(CurrencyList.LastOrDefault());
                    IsHaveData = true;
                }
                else
                {
                    IsHaveData = false;
                }
                    IsLoadingInit = false;
                // Runs whether or not messages came back; with an empty list it does nothing.
                UpdateMessageUnRead(groupID);
            }
            catch (Exception ex)
            {
                IsLoadingInit = false;
                Console.WriteLine("listMessage " + ex.ToString());
            }
        }

        /// <summary>
        /// lưu lại danh bạ điện thoại
        /// </summary>
        public async void getDanhBa()
        {
            // Skipped while App.IsDanhBa is true. The flag is set only after a non-empty download,
            // so an empty or failed download is tried again on a later call.
            if (!App.IsDanhBa)
            {
                var _listTimKiem = await App._connectAPI.DownLoadDanhBa();
                if (_listTimKiem != null && _listTimKiem.Count > 0)
                {
                    foreach (var item in _listTimKiem)
                    {
                        if (!string.IsNullOrEmpty(item?.FullName))
                        {
                            // One leading space is removed from FullName, image paths get Url_Web
                            // with "~" removed, and isVisible starts false for each named entry.
                            if (item.FullName.IndexOf(" ") == 0)
                            {
                                item.FullName = item.FullName.Remove(0, 1);
                            }
                            item.UrlImage = App._connectAPI.Url_Web + item.UrlImage?.Replace("~", "");
                            item.isVisible = false;
                        }
                    }
                    // The local contact table is cleared and refilled with the whole list. These
                    // calls are not awaited, so the flag is set before the writes finish.
                    danhbasqlite.DeleteAllAsync();
                    danhbasqlite.SaveItemAsync(_listTimKiem);
                    App.IsDanhBa = true;
                }
            }
        }

        /// <summary>
        /// Used for text sends right after the row is appended, so the last row is the one to
        /// update.
        /// </summary>
        public void sendMessageAsync(string imgFlag, string tbody)
        {
            sendMessageAsync(imgFlag, tbody, CurrencyList.LastOrDefault());
        }

        /// <summary>
        /// Sends one message and updates row with the server's result. Everything before the first
        /// await runs before the caller continues: reply wrapping, building the push payload and
        /// clearing TextMessage. On success it updates or creates the history entry; where no
        /// insert can be made or the insert returns null, it sets sended on the row.
        /// </summary>
        private async void sendMessageAsync(string imgFlag, string tbody, ListMessageDetail row)
        {
            try
            {
                // An empty title from GetTitleByImgFlag is replaced with the typed text, read here
                // before TextMessage is cleared below.
                var title = _common.GetTitleByImgFlag(imgFlag);
                title = title == "" ? TextMessage : title;
                var push = new ClassFirebase
                {
                    notification = new objNotifis(),
                    data = new objdata()
                };
                // The index of the caller's row is captured before any await, so the server
                // MessageID is written to that row, not to whatever is last when the reply arrives.
                int lastMessage = CurrencyList.IndexOf(row);

               
                    // Only a text send in reply mode is wrapped. The body becomes
                    // name☹quoted☹text, so "A", "B" and "C" give "A☹B☹C", the layout the loaders
                    // split with CheckIsReply. Reply mode ends here, and the push carries isReplay
                    // "1".
                    if (imgFlag == "0" && IsShowReply)
                    {
                    tbody = FullName_Reply + "☹" + TextCopy + "☹" + TextMessage;
                    IsShowReply = false;
                    push.data.isReplay = "1";
                    }
                push.notification.body = title;
                push.notification.title = fullNameCurrent;
                push.notification.sound = "default";
                // Media and file pushes carry Url_Web plus the path, while the server insert
                // receives only tbody; text goes out unchanged.
                push.data.text = imgFlag != "0" ? (App._connectAPI.Url_Web + tbody) : tbody;
                push.data.imgFlag = imgFlag;
                push.data.userID = IDCrrrent.ToString();
                push.data.fullName = fullNameCurrent;
                push.data.avatar = urlAvatarCurrent;
                push.data.groupId = groupID.ToString();
                push.data.groupCode = "6";
                push.data.groupName = "";
                push.data.logout = "No";
                push.data.flagGroup = "0";
                // The box is cleared only after the title and reply body have read TextMessage;
                // media sends leave it alone.
                if (imgFlag == "0") TextMessage = "";
                
                // Without a group id from GetToken or the opened conversation, nothing is inserted
                // and the row is marked sended.
                if (groupID != 0)
                {
                    var Rs_Message = await App._connectAPI.InsertMessages(IDCrrrent, donviID, Item.senderid, tbody, imgFlag, groupID, push);
                    if (Rs_Message != null)
                    {
                        // IsShowDelete is turned on only once the row carries a server MessageID.
                        CurrencyList[lastMessage].MessageID = Rs_Message.MessageID;
                        CurrencyList[lastMessage].IsShowDelete = true;
                        // The history entry is looked up by the conversation's groupId. An
                        // existing entry is updated with this message's title, type and MessageID;
                        // otherwise a new one is saved. imgFlag must be numeric for
                        // Convert.ToInt32.
                        var lichsu = await _historySQLite.GetItemAsync(Item.groupId);
                        var lichsumodel = new LichSuModel
                        {
                            message = title,
                            imgFlag = Convert.ToInt32(imgFlag),
                            senderid = IDCrrrent,
                            receiverid = Item.senderid.ToString(),
                            Avatar = Item.Avatar,
                            FullName = Item.FullName,
                            groupId = groupID,
                            createDate = DateTime.Now.ToString(),
                            groupCode = "6",
                            groupName = "",
                            messageid = Rs_Message.MessageID,
                            Metatitles = !string.IsNullOrEmpty(Item.FullName) ? App._common.RemoveUnicode(Item.FullName) : ""
                        };
                        if (lichsu != null)
                        {
                            await _historySQLite.UpdateField(lichsumodel);
                        }
                        else
                        {
                            await _historySQLite.SaveOneItemAsync(lichsumodel);
                        }
                    }
                    else
                    {
                        CurrencyList[lastMessage].sended = true;
                    }
                }
                else
                {
                    CurrencyList[lastMessage].sended = true;
                }
                // Reset on both success and failure; the media and file commands set it to 1
                // before opening a picker.
                App.flag_check = 0;
            }
            catch (Exception ex)
            {
                App.flag_check = 0;
            }
        }

        /// <summary>
        /// Asks the server for this user pair's private group and stores its id in groupID and
        /// Item.groupId. It runs alongside GetMessageOnServer, so the unread update there may still
        /// see the old id, and a send made while the id is still 0 is marked sended.
        /// </summary>
        private async void GetToken()
        {
            try
            {
                var groupToken = await App._connectAPI.Insert_GroupPrivate(IDCrrrent, donviID, Item.senderid.ToString());
                if (groupToken != null)
                {
                    groupID = groupToken.groupId;
                    Item.groupId = groupToken.groupId;
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Adds the local video as a row with a thumbnail, then compresses and uploads it on a
        /// worker thread that is not awaited, so the caller returns as soon as the row appears. On
        /// success the stripped path goes to sendMessageAsync; a failed compression or upload sets
        /// sended on the row.
        /// </summary>
        private async Task Video_Up(string path)
        {
            string _folderNew;
            try
            {
                // A new output path for the compressed copy is created before the row is added.
                _folderNew = CyviRo.Commons.CreateDirectoryHelper.CreateNewVideoPath();
                CurrencyList.Add(new ListMessageDetail()
                {
                    Message = path,
                    CreateDate = DateTime.Now,
                    Avatar = urlAvatarCurrent,
                    StrDate = DateTime.Now.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture),
                    imageSource = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(path, 1),
                    IsIncoming = true,
                    MessageType = "2",
                });

                // đi tới dòng từ tin nhắn cuối cùng
                GoBottom?.Execute(CurrencyList.LastOrDefault());
                var videoRow = CurrencyList.LastOrDefault();
                Task.Run(async () =>
                {
                    // nén lại video rồi tải lên server
                    bool success = await DependencyService.Get<IMobileFeature>().CompressVideo(path, _folderNew);
                    if (success)
                    {
                        string subPath = await App._connectAPI.UploadFile(_folderNew, "ChatVideo_", true);
                        if (!String.IsNullOrEmpty(subPath))
                        {
                            // Same removal of the first and last characters as for files; a result
                            // of length 10 gives Substring(1, 8).
                            string subFullPath = subPath.Substring(1, subPath.Length - 2);
                            sendMessageAsync("2", subFullPath, videoRow);
                        }
                        else
                        {
                            videoRow.sended = true;
                        }
                    }
                    else
                    {
                        videoRow.sended = true;
                    }
                });
            }
            catch (Exception e)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Adds the image row with its local path, awaits the upload and sends the result with "~"
        /// removed, whereas file and video results lose their first and last characters instead.
        /// Because callers await this, CM_SelectPhoto uploads images one after another.
        /// </summary>
        private async Task Image_Up(string path)
        {
            try
            {
                CurrencyList.Add(new ListMessageDetail()
                {
                    Message = path,
                    CreateDate = DateTime.Now,
                    Avatar = urlAvatarCurrent,
                    StrDate = DateTime.Now.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture),
                    IsIncoming = true,
                    MessageType = "1",

                });

                // đi tới dòng từ tin nhắn cuối cùng
                GoBottom?.Execute(CurrencyList.LastOrDefault());
                var imageRow = CurrencyList.LastOrDefault();

                // chèn hình
                string subPath = await App._connectAPI.UploadFile(path, "ChatImg_", false);


                if (!string.IsNullOrEmpty(subPath))
                {
                    // For example, "~/Upload/a.jpg" becomes "/Upload/a.jpg".
                    string subFullPath = subPath.Replace("~", "");
                    sendMessageAsync("1", subFullPath, imageRow);
                }
                else
                {
                    imageRow.sended = true;
                }
               
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Looks only at the last row. If it did not come from IDCrrrent, the server is told the
        /// conversation is read using Item.groupId; the local history entry for the groupid
        /// argument is marked read either way. A null or empty list does nothing.
        /// </summary>
        private async void UpdateMessageUnRead(long groupid)
        {
            try
            {
                var model = CurrencyList?.LastOrDefault();
                if (model != null)
                {
                    if (model.senderID != IDCrrrent)
                    {
                        await App._connectAPI.UpdateMessageUnRead(IDCrrrent, donviID, Item.groupId);
                    }
                    await _historySQLite.UpdateRead(groupid);
                }
            }
            catch (Exception e)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Deletes the message selected in ShowSelectMore after a confirmation dialog. On a
        /// non-empty server reply, the first row with that MessageID is flagged IsDelete rather
        /// than removed, and the history store records the deletion.
        /// </summary>
        private async void FnDeleteMessage()
        {
            try
            {
                IsModalCopy = false;
                var result = await _common.Confirm("Cảnh báo", "Tin nhắn này sẽ bị xóa vĩnh viễn khỏi cuộc trò chuyện. Bạn có muốn xóa?", "Đồng ý", "Hủy");
                if (result == true)
                {
                    var actionDeleteMsg = await App._connectAPI.DeleteMessage(Item.groupId, messageID, donviID, IDCrrrent);
                    if (!string.IsNullOrEmpty(actionDeleteMsg))
                    {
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
            catch (Exception e)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Sets IsOnline when the other user's id appears in the server's online list for this
        /// unit; any exception from the call or the loop is caught.
        /// </summary>
        private async void GetCheckOnline()
        {
            try
            {
                var onlines = await App._connectAPI.GetListUserOnline(App._appSetting.DonViID, App._appSetting.UserID);
                foreach (var online in onlines)
                {
                    if(online.userID == Item?.senderid)
                    {
                        IsOnline = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Debugger.Break();
            }
        }
        #endregion

        #region Destroy
        /// <summary>
        /// Removes both MessagingCenter subscriptions made in Register, so a destroyed page stops
        /// adding rows and reloading.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            MessagingCenter.Unsubscribe<string>(this, "reloadData");
            MessagingCenter.Unsubscribe<objdata>(this, "sendMessage");
        }
        #endregion



    }
}
