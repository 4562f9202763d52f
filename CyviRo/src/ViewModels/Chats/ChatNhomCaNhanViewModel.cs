/*
 * Drives a group chat screen: it loads a group's messages from the server into CurrencyList, pages
 * older ones in, shows messages pushed through MessagingCenter, and sends text, images, videos and
 * files. Each outgoing message is first appended to CurrencyList as a local row, then uploaded if
 * needed and posted by the private sendMessage, which writes the server's MessageID back into that
 * row and upserts the group's entry in local history. Item, the LichSuModel received on
 * navigation, identifies the group for the group-scoped server and history calls. ShowSelectMore
 * stores the selected message that copy, share, reply, forward and delete then act on. Most
 * commands use IsBusy as a re-entry guard, and the two MessagingCenter subscriptions made in the
 * constructor are removed in Destroy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FileManager.Plugin;
using FileManager.Plugin.Abstractions;
using Plugin.Clipboard;
using Plugin.Connectivity;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Interfaces;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.Member;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.Models.SQLite.LichSuChats;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    /// <summary>
    /// Throughout this class IsIncoming is set true on rows sent by the signed-in user and false on
    /// rows from other members, and every row built or loaded here has IsGroup set to true.
    /// </summary>
    public class ChatNhomCaNhanViewModel : ViewModelBase
    {
        bool _isEdit;
        public bool IsModalCopy { get => _isModalCopy; set => SetProperty(ref _isModalCopy, value); }
        public bool IsOption { get => _isOption; set => SetProperty(ref _isOption, value); }
        public bool IsEdit { get => _isEdit; set => SetProperty(ref _isEdit, value); }
        /// <summary>
        /// _isControlFile starts true so the file and media controls are available; ReplyMessage
        /// sets it false, and sending or closing the copy modal sets it back.
        /// </summary>
        bool _isModalRight, _isModalCopy, _isOption, _isShowReply, _isControlFile = true;

        public bool IsModalRight
        {
            get => _isModalRight;
            set => SetProperty(ref _isModalRight, value);
        }

        public bool IsShowReply
        {
            get => _isShowReply;
            set => SetProperty(ref _isShowReply, value);
        }

        public bool IsControlFile
        {
            get => _isControlFile;
            set => SetProperty(ref _isControlFile, value);
        }

        ICommon _common;
        IDanhBaSQLite danhbasqlite;
        IHistorySQLite _historySQLite;
        IMultiMediaPickerService multiMediaPickerService;

        /// <summary>
        /// Stores the injected services and subscribes to the two MessagingCenter channels; the
        /// subscriptions stay active until Destroy removes them.
        /// </summary>
        public ChatNhomCaNhanViewModel(INavigationService navigationService, ICommon common, IHistorySQLite historySQLite, IDanhBaSQLite _danhbasqlite, IMultiMediaPickerService multiMediaPickerService)
            : base(navigationService)
        {
            _historySQLite = historySQLite;
            danhbasqlite = _danhbasqlite;
            this.multiMediaPickerService = multiMediaPickerService;
            RegisterMessageCenter();
            _common = common;
        }

        /// <summary>
        /// CurrencyList is ordered oldest first: loads insert rows at index 0 and new messages are
        /// appended, so the last row is the newest and is the one GoBottom scrolls to after a send.
        /// </summary>
        ObservableCollection<ListMessageDetail> _currencyList;



        /// <summary>
        /// Item identifies the conversation: its groupId, groupCode, groupName, FlagIDGroup and
        /// senderid feed the server calls, history writes and navigation parameters. A groupId of
        /// -1 is handled separately in OnNavigatedTo and getDanhBa.
        /// </summary>
        LichSuModel Item = new LichSuModel();
        /// <summary>
        /// ListViewer is rebuilt from scratch by OpenViewer each time a viewer row is tapped.
        /// </summary>
        ObservableCollection<DanhBaObject> _listViewer;
        public ObservableCollection<ListMessageDetail> CurrencyList { get => _currencyList; set => SetProperty(ref _currencyList, value); }
        public ObservableCollection<DanhBaObject> ListViewer { get => _listViewer; set => SetProperty(ref _listViewer, value); }

        /// <summary>
        /// TextCopy, FullName_Reply and messgeType describe the message selected in ShowSelectMore;
        /// TextMessage is the text being typed and is cleared by sendMessage after a text send.
        /// </summary>
        string _textMessage = "", _soluong, _textCopy, _fullName_Reply, _messgeType;
        public string TextMessage { get => _textMessage; set => SetProperty(ref _textMessage, value); }
        public string TextCopy { get => _textCopy; set => SetProperty(ref _textCopy, value); }
        public string messgeType { get => _messgeType; set => SetProperty(ref _messgeType, value); }
        public string FullName_Reply { get => _fullName_Reply; set => SetProperty(ref _fullName_Reply, value); }
        /// <summary>
        /// SoLuong holds the member count as a string: the value from GetInfoGroup, or the contact
        /// count plus one when groupId is -1.
        /// </summary>
        public string SoLuong { get => _soluong; set => SetProperty(ref _soluong, value); }

        /// <summary>
        /// _pageIndex is the offset passed to GetListMessageByUserID; the initial load uses 0 and
        /// each LoadMoreMessage adds 20 before fetching.
        /// </summary>
        int _pageIndex = 0;
        /// <summary>
        /// The user id, unit id, name and avatar are read from App._appSetting once, when the view
        /// model is created, and reused for every request and every locally added row.
        /// </summary>
        long IDCrrrent = App._appSetting.UserID;
        long donviID = App._appSetting.DonViID;
        string fullNameCurrent = App._appSetting.FullName, urlAvatarCurrent = App._appSetting.URLAvatar;

        /// <summary>
        /// messageID and senderID hold the message last opened with ShowSelectMore; FnDeleteMessage
        /// deletes by this messageID.
        /// </summary>
        long messageID, senderID;

        /// <summary>
        /// Takes the group from the infoGroup parameter and starts three independent loads: group
        /// info, messages and contacts. checkGroupInfo and GetMessageOnServer are async void, so
        /// they keep running after this method returns and their exceptions do not reach this
        /// catch.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.ContainsKey("infoGroup"))
                {
                    Item = ((LichSuModel)parameters["infoGroup"]);
                    Title = Item?.FullName;
                    // For groupId -1 no group info is fetched and editing is turned off; SoLuong
                    // is later set from the contact count in getDanhBa.
                    if (Item.groupId != -1)
                    {
                        checkGroupInfo();
                    }
                    else
                    {
                        IsEdit = false;
                    }

                    // Messages are loaded for every group passed in, including one with groupId
                    // -1.
                    GetMessageOnServer();
                }
                else
                {
                    // Without infoGroup the current Item is kept and only SoLuong and IsEdit are
                    // refreshed.
                    checkGroupInfo();
                }

                // Contacts are loaded on a background task so the message load is not held up;
                // OpenViewer and the -1 member count depend on its result.
                Task.Run(() =>
                {
                    getDanhBa();
                });

            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Closing the copy modal also cancels any pending reply and brings back the file controls.
        /// </summary>
        public Command ClickCloseModalCopy => new Command(() => { IsModalCopy = false; IsShowReply = false; IsControlFile = true; });

        /// <summary>
        /// Copies the text stored by ShowSelectMore and confirms with a two-second toast.
        /// </summary>
        public Command ClickCopyText => new Command(() => { IsModalCopy = false; CrossClipboard.Current.SetText(TextCopy); _common.Toast("Đã sao chép", 2000, ThongBao.MessageType.Success); });

        /// <summary>
        /// Shares the selected message's text through the platform share sheet after closing the
        /// modal.
        /// </summary>
        public Command ShareApp => new Command(async () =>
        {
            IsModalCopy = false;
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = TextCopy,
                Title = "Chia sẻ tin nhắn"
            });
        });

        /// <summary>
        /// Each read of these expression-bodied Command properties builds a new Command instance,
        /// so every binding that reads the getter receives its own object.
        /// </summary>
        public Command DeleteMessage => new Command(FnDeleteMessage);
        public Command OnClicked => new Command(() =>
        {
            IsModalRight = !IsModalRight;
        });

        /// <summary>
        /// Camera capture is guarded by IsBusy; the photo is uploaded and sent through Image_Up
        /// before the guard is released.
        /// </summary>
        public Command CM_TakeImage => new Command(async () =>
        {
            if (IsBusy == false)
            {
                IsBusy = true;
                // App.flag_check is set to 1 before the camera or a picker opens; sendMessage sets
                // it back to 0 once a send completes or fails.
                App.flag_check = 1;
                var mediaImage = await _common.TakePhoto();
                if (mediaImage != null)
                {
                    await Image_Up(mediaImage.Path);
                }
                IsBusy = false;
            }
        });

        /// <summary>
        /// Photo picking has no IsBusy guard. Picked items are handled one after another: images
        /// are awaited through Image_Up, and videos go to Video_Up, which returns once its row is
        /// added and leaves compression and upload to a background task.
        /// </summary>
        public Command CM_SelectPhoto => new Command(async () =>
        {
            App.flag_check = 1;
            var files = await multiMediaPickerService.PickPhotosAsync(true);
            if (files != null && files.Count > 0)
            {
                foreach (var file in files)
                {
                    if (file.Type == CyviRo.Models.Media.MediaFileType.Image)
                    {
                        await Image_Up(file.Path);
                    }
                    else
                    {
                        var fileName = file.Path?.Split('/').Last();
                        // Only .mov and .mp4 in any letter case are sent as video; other non-image
                        // picks are skipped. For a path ending in clip.MOV the last segment is
                        // clip.MOV and its extension lowercases to mov.
                        if (fileName.Split('.').Last().ToLower() == "mov" || fileName.Split('.').Last().ToLower() == "mp4")
                        {
                            await Video_Up(file.Path);
                        }
                    }
                }
            }
        });

        /// <summary>
        /// Records a video with the camera and hands the file to Video_Up; IsBusy is released once
        /// the row is added, not when the upload finishes.
        /// </summary>
        public Command CM_ChooseVideo => new Command(async () =>
        {
            if (IsBusy == false)
            {
                IsBusy = true;
                App.flag_check = 1;
                var mediaFile = await _common.TakeVideo();
                if (mediaFile != null)
                {
                    await Video_Up(mediaFile.Path);
                }
                IsBusy = false;
            }
        });

        /// <summary>
        /// sendFile is async void, so IsBusy is set back here as soon as sendFile reaches its first
        /// await; sendFile also resets IsBusy itself when it finishes.
        /// </summary>
        public Command CM_ChooseFile => new Command(() =>
        {
            if (IsBusy == false)
            {
                IsBusy = true;
                sendFile();
                IsBusy = false;
            }
        });

        /// <summary>
        /// Appends the typed text as a local row, scrolls to it and posts it. Empty text sends
        /// nothing.
        /// </summary>
        public Command OnClick_SendMessage => new Command(() =>
        {

            if (IsBusy == false)
            {
                IsBusy = true;
                bool isShowReply = false;
                string FullName_Replys = "", text_reply = "";

                // File controls come back on every send attempt, whether or not a reply was
                // pending.
                IsControlFile = true;

                if (string.IsNullOrEmpty(TextMessage) == false)
                {
                    // The reply fields are copied before sendMessage runs, because sendMessage
                    // clears IsShowReply and TextMessage.
                    if (IsShowReply)
                    {
                        isShowReply = true;
                        FullName_Replys = FullName_Reply;
                        text_reply = TextCopy;
                    }

                    // MessageType 0 is plain text; MessageID stays unset until sendMessage writes
                    // in the id returned by the server.
                    CurrencyList.Add(new ListMessageDetail
                    {
                        Message = TextMessage,
                        CreateDate = DateTime.Now,
                        Avatar = urlAvatarCurrent,
                        StrDate = DateTime.Now.ToString("HH:mm dd/MM", System.Globalization.CultureInfo.InvariantCulture),
                        senderID = IDCrrrent,
                        FullName = fullNameCurrent,
                        IsIncoming = true,
                        MessageType = "0",
                        IsReply = isShowReply,
                        FullNameReply = FullName_Replys,
                        TextReply = text_reply,
                        IsGroup = true,
                    });

                    // GoBottom scrolls the view to the new row before the server call starts.
                    GoBottom?.Execute(CurrencyList.LastOrDefault());
                    // The public sendMessage picks the last row in CurrencyList, which is the row
                    // just added above.
                    sendMessage("0", TextMessage);
                }

                IsBusy = false;
            }
        });
        public Command ClosedModal => new Command(() =>
        {
            IsModalRight = false;
        });

        /// <summary>
        /// Passes the current group and the IsEdit flag to the member list page, then closes the
        /// IsModalRight panel.
        /// </summary>
        public Command EventGoThanhVien => new Command(async () =>
        {
            if (IsBusy == false)
            {
                IsBusy = true;
                NavigationParameters param = new NavigationParameters();
                param.Add("infoGroup", Item);
                param.Add("IsEdit", IsEdit);
                await NavigationService.NavigateAsync(new Uri("/ChatUserInGroupView", UriKind.Relative), param);
                IsModalRight = false;
                IsBusy = false;
            }
        });

        /// <summary>
        /// After confirmation the leave call runs; only on success is the group's local history
        /// deleted, the page popped and a toast shown. IsBusy is released after a cancelled dialog
        /// as well as after the call.
        /// </summary>
        public Command EventGoMoveGroup => new Command(async () =>
        {
            if (IsBusy) return;
            IsBusy = true;
            IsModalRight = false;
            if (await _common.Confirm("Thông báo", "Bạn muốn rời khỏi nhóm này?", "Đồng ý", "Hủy"))
            {
                var isSuccess = await App._connectAPI.MoveGroup(IDCrrrent, donviID, Item.groupId);
                if (isSuccess)
                {

                    await _historySQLite.DeleteByGroupId(Item.groupId);
                    await NavigationService.GoBackAsync();
                    _common.Toast("Bạn đã rời khỏi nhóm", 4000, 3);
                }

            }
            IsBusy = false;
        });

        public Command EventGoSetting => new Command(async () =>
        {
            if (IsBusy == false)
            {
                IsBusy = true;
                NavigationParameters param = new NavigationParameters();
                resultDanhSachNhom list = new resultDanhSachNhom();
                list.groupId = Item.groupId;
                list.groupName = Item.groupName;
                list.groupCode = Item.groupCode;
                // FlagIDGroup is passed as the list's ID; groupId, groupName and groupCode are the
                // only other values copied from Item.
                list.ID = Item.FlagIDGroup;
                param.Add("infoGroup", list);
                await NavigationService.NavigateAsync(new Uri("/ChatSuaNhomView", UriKind.Relative), param);
                IsModalRight = false;
                IsBusy = false;
            }
        });

        /// <summary>
        /// Toggles reply mode for the selected message and hides the file controls;
        /// OnClick_SendMessage reads this state, and sendMessage clears IsShowReply after encoding
        /// the reply.
        /// </summary>
        public Command ReplyMessage => new Command(() =>
        {
            IsModalCopy = false;
            IsShowReply = !IsShowReply;
            IsControlFile = false;
        });

        /// <summary>
        /// Dispatches on MessageType: 1 opens the image modal, 2 opens the media viewer with a
        /// one-item list at position 0, 4 downloads or opens a file, 5 lists who has seen the
        /// message, and scrollToMessage jumps to a quoted message. Other types only pass through
        /// the IsBusy guard.
        /// </summary>
        public Command ItemTappedCommand => new Command<ListMessageDetail>(async (row) =>
        {
            // The keyboard is hidden on every tap, even when IsBusy blocks the rest of the
            // handler.
            DependencyService.Get<IHideKeyboard>().OnHide(true);
            try
            {
                if (IsBusy == false)
                {
                    IsBusy = true;
                    if (row.MessageType == "1")
                    {
                        NavigationParameters accepParam = new NavigationParameters();
                        accepParam.Add("myUrl", row.Message);
                        await NavigationService.NavigateAsync(new Uri("/ChatModalImageView", UriKind.Relative), accepParam);
                    }
                    else if (row.MessageType == "2")
                    {
                        NavigationParameters accepParam = new NavigationParameters();
                        List<string> urls = new List<string>();
                        urls.Add(row.Message);

                        accepParam.Add("ImgURL", urls);
                        accepParam.Add("Pos", 0);
                        await NavigationService.NavigateAsync(new Uri("/Modal_ViewMedia", UriKind.Relative), accepParam);
                    }
                    else if (row.MessageType == "4")
                    {
                        // The first tap on a file row starts a download; the callbacks update the
                        // row as it proceeds, and a tap after IsDownloaded is set opens the saved
                        // file.
                        if (!row.IsDownloaded)
                        {
                            var fileDownload = CrossFileManager.Current.CreateFileDownload(row.Message);
                            fileDownload.FileDownloadCallback += (filedata, obj) =>
                            {
                                var downloadFile = filedata as IDownloadFile;
                                // Only Started, DoneDownloading, LessDiskSpace and
                                // ResetFileDownload change the row; the other statuses are
                                // ignored. DoneDownloading keeps the IDownloadFile so the open
                                // branch can read its DestinationPathName.
                                switch (obj.StatusCode)
                                {
                                    case FileStatus.NotSubscribedOrGranted:
                                    case FileStatus.Created:
                                    case FileStatus.ErrorCreatingFile:
                                    case FileStatus.FileExist:
                                        break;
                                    case FileStatus.Started:
                                        row.IsDownloading = true;
                                        break;
                                    case FileStatus.DoneDownloading:
                                        row.IsDownloaded = true;
                                        row.IsDownloading = false;
                                        row.FileDownload = downloadFile;
                                        break;
                                    case FileStatus.LessDiskSpace:
                                    case FileStatus.ResetFileDownload:
                                        row.IsDownloading = false;
                                        row.FileDownload = null;
                                        break;
                                }
                            };
                            fileDownload.FileDownloadProgress += (filedata, obj) =>
                            {
                                var progress = obj;
                                // Percentage is truncated to an int, so 42.9 is shown as 42.
                                row.ProccessCurrent = (int)progress.Percentage;
                            };
                            CrossFileManager.Current.StartDownloadFile(fileDownload);
                        }
                        else
                        {
                            // The document opens on the main thread; a null DocumentViewer skips
                            // the call, and a missing FileDownload passes a null path.
                            App.flag_check = 1;
                            row.IsDownloaded = true;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                App._dependency.DocumentViewer()?.ShowDocumentFile(row?.FileDownload?.DestinationPathName);
                            });
                        }
                    }
                    else if (row.MessageType == "5")
                    {
                        // Viewer holds the comma-terminated list of user ids that have seen the
                        // message.
                        OpenViewer(row.Viewer);
                    }
                    else if (row.MessageType == "scrollToMessage")
                    {
                        // Scrolls to the first row whose text contains the quoted TextReply; if no
                        // row contains it, nothing moves. With TextReply hello, a row reading
                        // hello all matches.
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
                // Any failure resets IsBusy and hides the loading overlay so the next tap is
                // handled.
                IsBusy = false;
                _common.HideLoading();
                Debugger.Break();
            }
        });

        /// <summary>
        /// Forwards the selected message: its text or URL goes as myUrl and its type as img to the
        /// share page.
        /// </summary>
        public Command ClickChuyenTiep => new Command(async () =>
        {
            if (IsBusy == false)
            {
                IsBusy = true;
                NavigationParameters accepParam = new NavigationParameters();
                accepParam.Add("myUrl", TextCopy);
                accepParam.Add("img", messgeType);
                await NavigationService.NavigateAsync(new Uri("/ChatSharedImageView", UriKind.Relative), accepParam);
                IsModalCopy = false;
                IsBusy = false;
            }
        });

        /// <summary>
        /// Loads the next older page. Once any load returns no rows, IsHaveData is false and
        /// further calls return at once, until GetMessageOnServer finds data again.
        /// </summary>
        public Command LoadMoreMessage => new Command(async () =>
        {
            try
            {
                IsLoading = true;
                if (IsHaveData == false)
                {
                    IsLoading = false;
                    return;
                }
                // The offset is advanced before the request, so the first call asks for offset 20,
                // the next for 40; an empty result still leaves the offset advanced.
                _pageIndex += 20;
                var data = await App._connectAPI.GetListMessageByUserID(IDCrrrent, donviID, 0, Item.groupId, Item.groupCode, _pageIndex);
                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        item.ViewerNumber = 0;
                        item.IsShowDelete = true;
                        // The avatar path has its tilde removed and the web root prefixed, so
                        // ~/img/a.png becomes Url_Web followed by /img/a.png.
                        item.Avatar = App._connectAPI.Url_Web + item.Avatar?.Replace("~", "");
                        item.IsGroup = true;
                        item.StrDate = item.CreateDate.ToString("HH:mm dd/MM", System.Globalization.CultureInfo.InvariantCulture);
                        if (item.senderID == IDCrrrent)
                        {
                            item.IsIncoming = true;
                        }
                        else
                        {
                            item.IsIncoming = false;
                        }

                        if (item.MessageType == "0")
                        {
                            // A text containing the ☹ separator is split by CheckIsReply; with at
                            // least three parts, part 0 is the quoted sender, part 1 the quoted
                            // text and part 2 the body shown, matching the name☹quote☹body layout
                            // built in sendMessage.
                            if (item.Message.IndexOf("☹") != -1)
                            {
                                var arrs = _common.CheckIsReply(item.Message);
                                if (arrs != null && arrs.Length > 2)
                                {
                                    item.IsReply = true;
                                    item.FullNameReply = arrs[0];
                                    item.TextReply = arrs[1];
                                    item.Message = arrs[2];
                                }
                            }
                        }
                        else if (item.MessageType == "1")
                        {
                            // Media and file messages arrive server-relative, so the web root is
                            // prefixed to make them loadable URLs.
                            item.Message = App._connectAPI.Url_Web + item.Message;
                        }
                        else if (item.MessageType == "2")
                        {
                            item.Message = App._connectAPI.Url_Web + item.Message;
                            var t = Task.Run(() =>
                            {
                                item.imageSource = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(item.Message, 1);
                            });
                            Task.WhenAll(t);
                        }
                        else if (item.MessageType == "4")
                        {
                            item.Message = App._connectAPI.Url_Web + item.Message;
                            // fileName is the text after the last slash, so a URL ending in
                            // /docs/report.pdf gives report.pdf.
                            item.fileName = item.Message.Substring(item.Message.LastIndexOf("/") + 1);
                        }
                        // Inserting each row at index 0 places the batch above the rows already
                        // shown, in reverse of the server order.
                        CurrencyList.Insert(0, item);
                    }
                    // With 20 rows shown and 20 older ones added, _pageIndex is 20 and Count is
                    // 40, so the view scrolls to index 19, the newest of the rows just inserted.
                    GoBottom.Execute(CurrencyList[CurrencyList.Count - _pageIndex - 1]);
                    IsLoading = false;
                    IsHaveData = true;
                }
                else
                {
                    IsHaveData = false;
                }
                IsLoading = false;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        });
        /// <summary>
        /// Handles a seen notice for this group: the newest row gets userId appended to its
        /// comma-terminated Viewer list and its ViewerNumber incremented, unless the id is already
        /// listed. With Viewer "5," and userId 7, Viewer becomes "5,7," and ViewerNumber goes from
        /// 1 to 2; an empty Viewer starts at "7," and 1.
        /// </summary>
        void _client_OnReLoadData(string text, long groupId, long userId)
        {
            if (groupId == Item.groupId)
            {
                var ItemLast = CurrencyList?.LastOrDefault();
                string currentUserId = userId + ",", arr = ItemLast.Viewer;
                if (!string.IsNullOrEmpty(arr))
                {
                    var isHaveViewer = arr.Contains(currentUserId);
                    if (!isHaveViewer)
                    {
                        ItemLast.IsSeem = true;
                        ItemLast.Viewer += currentUserId;
                        ItemLast.ViewerNumber += 1;
                    }
                }
                else
                {
                    ItemLast.IsSeem = true;
                    ItemLast.Viewer = currentUserId;
                    ItemLast.ViewerNumber = 1;
                }
            }
        }

        public Command GoBack => new Command(async () =>
        {
            await NavigationService.GoBackAsync();
        });


        /// <summary>
        /// Scroll hook assigned from outside this class; it receives the row to bring into view.
        /// Most calls use ?. so they do nothing while it is unset.
        /// </summary>
        public ICommand GoBottom;

        /// <summary>
        /// Records the long-pressed message for the follow-up actions and opens the copy modal. For
        /// the user's own messages IsOption is on and copying is offered only for types other than
        /// 1, 2 and 4; for others' messages reply and copy are both limited to those same types.
        /// </summary>
        public ICommand ShowSelectMore => new Command<ListMessageDetail>((item) =>
        {
            if (IsBusy == false)
            {
                IsBusy = true;
                FullName_Reply = item.FullName;
                TextCopy = item.Message;
                messageID = item.MessageID;
                senderID = item.senderID;
                messgeType = item.MessageType;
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
            }
        });

        /// <summary>
        /// Fetches group info for Item.groupId and sets SoLuong from it. IsEdit is turned on when
        /// Item.FlagIDGroup is positive or when the nonzero ThongBao equals the current user id; it
        /// is never turned off here, so an earlier true stays.
        /// </summary>
        private async void checkGroupInfo()
        {
            var result = await App._connectAPI.GetInfoGroup(IDCrrrent, donviID, Item.groupId);
            if (result != null)
            {
                SoLuong = result.SoLuong.ToString();
                if (Item.FlagIDGroup > 0)
                {
                    IsEdit = true;
                }
                else if (result.ThongBao != 0 && result.ThongBao == IDCrrrent)
                {
                    IsEdit = true;
                }
            }
        }
        private void RegisterMessageCenter()
        {
            // Pushed messages from other members are shown only when they arrive for this group,
            // also while the view model is busy; the earlier IsBusy value is restored afterwards.
            MessagingCenter.Subscribe<Models.Chats.objdata>(this, "sendMessage_Room", (listItem) =>
            {
                bool wasBusy = IsBusy;
                {

                    IsBusy = true;
                    // groupId arrives as a string, so Item.groupId is compared in its ToString
                    // form; pushes for other groups only toggle IsBusy.
                    if (Item.groupId.ToString() == listItem.groupId)
                    {

                        string fileName = "";
                        ImageSource thumbVideoPath = "";
                        // Type 4 rows get a display name from the URL tail, and type 2 rows get a
                        // video thumbnail generated synchronously inside this handler.
                        if (listItem.imgFlag == "4")
                        {
                            fileName = listItem.text.Substring(listItem.text.LastIndexOf("/") + 1);
                        }
                        else if (listItem.imgFlag == "2")
                        {
                            thumbVideoPath = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(listItem.text, 1);
                        }

                        bool isReply = false;

                        string fullName_Reply = "", text_Reply = "";

                        // The same ☹ reply layout is unpacked for pushed messages of any type, and
                        // the body replaces listItem.text.
                        if (listItem.text.IndexOf("☹") != -1)
                        {
                            var arrs = _common.CheckIsReply(listItem.text);
                            if (arrs != null && arrs.Length > 2)
                            {
                                isReply = true;
                                fullName_Reply = arrs[0];
                                text_Reply = arrs[1];
                                listItem.text = arrs[2];
                            }
                        }

                        // CreateDate and StrDate use the device's current time, not a time sent
                        // with the push.
                        var senderChat = new ListMessageDetail
                        {
                            Message = listItem.text,
                            CreateDate = DateTime.Now,
                            Avatar = listItem.avatar,
                            MessageType = listItem.imgFlag,
                            StrDate = DateTime.Now.ToString("HH:mm dd/MM", System.Globalization.CultureInfo.InvariantCulture),
                            FullName = listItem.fullName,
                            imageSource = thumbVideoPath,
                            fileName = fileName,
                            IsIncoming = false,
                            IsReply = isReply,
                            FullNameReply = fullName_Reply,
                            TextReply = text_Reply,
                            IsGroup = true
                        };

                        CurrencyList.Add(senderChat);
                        // The row just added is the last one, so currentItem is senderChat;
                        // FlagReceiMessage marks it as having arrived by push.
                        var currentItem = CurrencyList[CurrencyList.Count() - 1];
                        currentItem.FlagReceiMessage = true;
                        GoBottom?.Execute(currentItem);
                        // Reports the group as read now that the new message is on screen.
                        UpdateMessageUnRead();
                    }
                    IsBusy = wasBusy;
                }
            });
            // Reloads the whole conversation on request, but only with a network connection and
            // while no other command holds IsBusy.
            MessagingCenter.Subscribe<string>(this, "reloadData_Room", (sender) =>
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return;
                }
                if (IsBusy == false)
                {
                    IsBusy = true;
                    // CurrencyList is cleared first; GetMessageOnServer then replaces it with a
                    // new collection and refills it.
                    CurrencyList = null;
                    GetMessageOnServer();
                    IsBusy = false;
                }
            });

        }
        /// <summary>
        /// Replaces CurrencyList with a new collection and fills it with the newest page at offset
        /// 0. The first row returned is the only one that keeps its ViewerNumber and can be marked
        /// seen, and it ends up last because every row is inserted at index 0.
        /// </summary>
        public async void GetMessageOnServer()
        {
            CurrencyList = new ObservableCollection<ListMessageDetail>();
            try
            {
                IsLoadingInit = true;
                var data = await App._connectAPI.GetListMessageByUserID(IDCrrrent, donviID, 0, Item.groupId, Item?.groupCode, 0);
                if (data?.Count > 0)
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        // For rows A at index 0, then B and C, A keeps its ViewerNumber and is
                        // marked seen if that is above 0, while B and C are zeroed; after the
                        // inserts the list reads C, B, A.
                        if (i > 0)
                        {
                            data[i].ViewerNumber = 0;
                        }
                        else if (data[i].ViewerNumber > 0)
                        {
                            data[i].IsSeem = true;
                        }

                        data[i].Avatar = App._connectAPI.Url_Web + data[i].Avatar?.Replace("~", "");
                        data[i].IsGroup = true;
                        data[i].IsShowDelete = true;
                        data[i].StrDate = data[i].CreateDate.ToString("HH:mm dd/MM", System.Globalization.CultureInfo.InvariantCulture);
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
                                var arrs = _common.CheckIsReply(data[i].Message);
                                if (arrs != null && arrs.Length > 2)
                                {
                                    data[i].IsReply = true;
                                    data[i].FullNameReply = arrs[0];
                                    data[i].TextReply = arrs[1];
                                    data[i].Message = arrs[2];
                                }
                            }
                        }
                        else if (data[i].MessageType == "1")
                        {
                            data[i].Message = App._connectAPI.Url_Web + data[i].Message;
                        }
                        else if (data[i].MessageType == "2")
                        {
                            data[i].Message = App._connectAPI.Url_Web + data[i].Message;
                            // The thumbnail is generated on a background task and awaited before
                            // the loop moves on, so the captured i still points at this row when
                            // the lambda runs.
                            var t = Task.Run(() =>
                            {
                                data[i].imageSource = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(data[i].Message, 1);
                            });
                            await Task.WhenAll(t);
                        }
                        else if (data[i].MessageType == "4")
                        {
                            data[i].Message = App._connectAPI.Url_Web + data[i].Message;
                            data[i].fileName = data[i].Message.Substring(data[i].Message.LastIndexOf("/") + 1);
                        }
                        CurrencyList.Insert(0, data[i]);
                    }
                    // Scrolls to the newest row and sets IsHaveData so LoadMoreMessage may request
                    // older pages.
                    GoBottom?.Execute(CurrencyList.LastOrDefault());
                    IsHaveData = true;
                }
                else
                {
                    IsHaveData = false;
                }
                IsLoadingInit = false;

                // UpdateMessageUnRead runs after the list is filled, so it checks the newest row.
                Task.Run(() =>
                {
                    UpdateMessageUnRead();
                });
            }
            catch (Exception)
            {
                IsLoadingInit = false;
                Debugger.Break();
            }
        }

        /// <summary>
        /// Downloads the contact list once per app run, guarded by App.IsDanhBa, and stores it in
        /// SQLite; DanhBas is then read from SQLite whether or not a download happened.
        /// </summary>
        public async void getDanhBa()
        {
            try
            {
                if (!App.IsDanhBa)
                {
                    var items = await App._connectAPI.DownLoadDanhBa();
                    if (items != null && items.Count > 0)
                    {
                        foreach (var item in items)
                        {
                            if (!string.IsNullOrEmpty(item?.FullName))
                            {
                                // Only one leading space is removed, so a name starting with two
                                // spaces keeps one.
                                if (item.FullName.IndexOf(" ") == 0)
                                {
                                    item.FullName = item.FullName.Remove(0, 1);
                                }
                                item.UrlImage = App._connectAPI.Url_Web + item.UrlImage?.Replace("~", "");
                                item.isVisible = false;
                            }
                        }
                        // The table is cleared and refilled with the downloaded list; App.IsDanhBa
                        // is set only when at least one contact came back, so an empty download is
                        // tried again on the next visit.
                        danhbasqlite.DeleteAllAsync();
                        danhbasqlite.SaveItemAsync(items);
                        App.IsDanhBa = true;
                    }
                }

                DanhBas = await danhbasqlite.GetItemsAsync();

                // For groupId -1 the count is contacts plus one, so 10 contacts give "11"; if
                // DanhBas is null the nullable sum is null and SoLuong becomes an empty string.
                if (Item.groupId == -1)
                {
                    SoLuong = (DanhBas?.Count + 1).ToString();
                }
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }


        /// <summary>
        /// Sends for the last row in CurrencyList, so it must be called right after that row is
        /// appended.
        /// </summary>
        public void sendMessage(string imgFlag, string tbody)
        {
            sendMessage(imgFlag, tbody, CurrencyList.LastOrDefault());
        }

        /// <summary>
        /// Builds the push payload, posts the message to the group and, on success, writes the
        /// returned MessageID into row and upserts the group's history entry. row's index is taken
        /// at the start, so rows appended later do not move it.
        /// </summary>
        private async void sendMessage(string imgFlag, string tbody, ListMessageDetail row)
        {
            try
            {
                // The notification body is a type-specific title from GetTitleByImgFlag, falling
                // back to the typed text when that is empty; it is read before TextMessage is
                // cleared below.
                var tit = _common.GetTitleByImgFlag(imgFlag);
                string title = (tit == "") ? TextMessage : tit;

                ClassFirebase clsFb = new ClassFirebase();
                clsFb.notification = new objNotifis();
                clsFb.data = new objdata();

                int countCurrency = CurrencyList.IndexOf(row);


                // A pending reply is encoded into the body as name☹quoted text☹message, so An
                // replying hi with ok gives An☹hi☹ok, and reply mode ends here.
                if (imgFlag == "0" && IsShowReply)
                {
                    tbody = FullName_Reply + "☹" + TextCopy + "☹" + TextMessage;
                    IsShowReply = false;
                    clsFb.data.isReplay = "1";
                }


                clsFb.notification.body = title;
                clsFb.notification.title = fullNameCurrent;
                clsFb.notification.sound = "default";
                // Text goes into the push data unchanged; other types carry the full URL, while
                // tbody itself stays server-relative for InsertMessageInGroup.
                clsFb.data.text = (imgFlag == "0") ? tbody : (App._connectAPI.Url_Web + tbody);
                clsFb.data.imgFlag = imgFlag;
                clsFb.data.userID = IDCrrrent.ToString();
                clsFb.data.fullName = fullNameCurrent;
                clsFb.data.avatar = urlAvatarCurrent;
                clsFb.data.groupId = Item.groupId.ToString();
                // groupCode is fixed to "2", and the group name falls back to a fixed label when
                // Item.groupName is empty.
                clsFb.data.groupCode = "2";
                clsFb.data.groupName = !string.IsNullOrEmpty(Item.groupName) ? Item.groupName : "Trao đổi nhóm";
                clsFb.data.logout = "No";
                clsFb.data.flagGroup = "0";

                // The input box is cleared only for text, after the reply encoding above has read
                // it.
                if (imgFlag == "0") TextMessage = "";

                // A groupId of 0 skips the server call, and the row is flagged sended, as when the
                // insert returns null.
                if (Item.groupId != 0)
                {
                    var Rs_Message = await App._connectAPI.InsertMessageInGroup(IDCrrrent, donviID, IDCrrrent, "", tbody, imgFlag, Item.groupId, Item.groupCode, clsFb);
                    if (Rs_Message != null)
                    {
                        // MessageID and IsShowDelete are set on the row so FnDeleteMessage can
                        // find and delete it later.
                        CurrencyList[countCurrency].MessageID = Rs_Message.MessageID;
                        CurrencyList[countCurrency].IsShowDelete = true;

                        // The group's history entry is updated when one exists and inserted
                        // otherwise; message holds the title rather than the body, and createDate
                        // is the local DateTime string.
                        LichSuModel txtmessage = await _historySQLite.GetItemAsync(Item.groupId);

                        var newItem = new LichSuModel
                        {
                            message = title,
                            imgFlag = Convert.ToInt32(imgFlag),
                            senderid = IDCrrrent,
                            receiverid = Item.senderid.ToString(),
                            Avatar = "group.png",
                            FullName = Title,
                            groupId = Item.groupId,
                            createDate = DateTime.Now.ToString(),
                            groupCode = "2",
                            groupName = Item.groupName,
                            messageid = Rs_Message.MessageID,
                            FlagIDGroup = Item.FlagIDGroup,
                            NotExist = 1,
                            Metatitles = !string.IsNullOrEmpty(Item.groupName) ? _common.RemoveUnicode(Item.groupName) : ""
                        };

                        if (txtmessage != null)
                        {
                            //Update
                            await _historySQLite.UpdateField(newItem);
                        }
                        else
                        {
                            //Insert
                            await _historySQLite.SaveOneItemAsync(newItem);
                        }
                    }
                    else
                    {
                        CurrencyList[countCurrency].sended = true;
                    }
                }
                else
                {
                    CurrencyList[countCurrency].sended = true;
                }
                App.flag_check = 0;
            }
            catch (Exception)
            {
                App.flag_check = 0;
            }
        }

        /// <summary>
        /// Picks a file, checks its size, shows a type 4 row with the local path, uploads the bytes
        /// and then sends the returned server path. Files with no data are ignored without notice,
        /// and oversize files only show a toast.
        /// </summary>
        private async void sendFile()
        {
            try
            {
                App.flag_check = 1;
                FileData fileData = await CrossFilePicker.Current.PickFile();
                if (fileData == null)
                {
                    IsBusy = false;
                }
                else
                {
                    if (fileData.DataArray != null && fileData.DataArray.Length > 0)
                    {
                        var limit_size = App._common.CheckFileSize(fileData.DataArray);
                        if (limit_size == true)
                        {
                            DateTime now = DateTime.Now;
                            CurrencyList.Add(new ListMessageDetail
                            {
                                Message = fileData.FilePath,
                                CreateDate = now,
                                Avatar = urlAvatarCurrent,
                                StrDate = now.ToString("HH:mm dd/MM", System.Globalization.CultureInfo.InvariantCulture),
                                IsIncoming = true,
                                MessageType = "4",
                                fileName = fileData.FileName,
                                IsGroup = true
                            });
                            GoBottom?.Execute(CurrencyList.LastOrDefault());

                            // fileRow is taken right after the add, so later appends do not change
                            // which row the upload updates.
                            var fileRow = CurrencyList.LastOrDefault();
                            var filePath = await App._connectAPI.UploadFileByte(fileData.FileName, fileData.DataArray);
                            if (!string.IsNullOrEmpty(filePath))
                            {
                                // The returned path loses its first and last character before use;
                                // a 12-character result keeps the middle 10.
                                string path = filePath.Substring(1, filePath.Length - 2);
                                fileRow.Message = App._connectAPI.Url_Web + path;
                                sendMessage("4", path, fileRow);
                            }
                            else
                            {
                                fileRow.sended = true;
                            }
                        }
                        else
                        {
                            _common.Toast("File vượt quá dung lượng (<=30 MB)", 4000, 3, "style", "background");
                        }
                    }

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception choosing file: " + ex.ToString());
                IsBusy = false;
            }
        }

        /// <summary>
        /// Adds a type 2 row with a local thumbnail, then compresses the video into a new path and
        /// uploads the compressed copy on a background task. The method returns once the row is
        /// added; the upload result reaches the row later through sendMessage or the sended flag.
        /// </summary>
        private async Task Video_Up(string path)
        {
            String _folderNew;
            try
            {
                // The target path is obtained before the row is added so the background task can
                // write the compressed output there.
                _folderNew = CreateDirectoryHelper.CreateNewVideoPath();
                CurrencyList.Add(new ListMessageDetail
                {
                    Message = path,
                    CreateDate = DateTime.Now,
                    Avatar = urlAvatarCurrent,
                    StrDate = DateTime.Now.ToString("HH:mm dd/MM", System.Globalization.CultureInfo.InvariantCulture),
                    imageSource = DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(path, 1),
                    IsIncoming = true,
                    MessageType = "2",
                    IsGroup = true
                });
                GoBottom?.Execute(CurrencyList.LastOrDefault());
                var videoRow = CurrencyList.LastOrDefault();
                _ = Task.Run(async () =>
                {
                    var CompressVideo = await DependencyService.Get<IMobileFeature>().CompressVideo(path, _folderNew);
                    if (CompressVideo)
                    {
                        var filePath = await App._connectAPI.UploadFile(_folderNew, "ChatVideo_", true);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            // As in sendFile, the first and last character of the returned path
                            // are dropped.
                            string paths = filePath.Substring(1, filePath.Length - 2);
                            sendMessage("2", paths, videoRow);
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
            catch (Exception)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Adds a type 1 row with the local path, uploads the file and sends the returned path with
        /// tildes removed; unlike Video_Up it awaits the upload, so callers wait for it.
        /// </summary>
        private async Task Image_Up(string path)
        {
            try
            {
                CurrencyList.Add(new ListMessageDetail
                {
                    Message = path,
                    CreateDate = DateTime.Now,
                    Avatar = urlAvatarCurrent,
                    StrDate = DateTime.Now.ToString("HH:mm dd/MM", System.Globalization.CultureInfo.InvariantCulture),
                    IsIncoming = true,
                    MessageType = "1",
                    IsGroup = true
                });
                GoBottom?.Execute(CurrencyList.LastOrDefault());
                var imageRow = CurrencyList.LastOrDefault();
                var filePath = await App._connectAPI.UploadFile(path, "ChatImg_");
                if (!string.IsNullOrEmpty(filePath))
                {
                    string paths = filePath.Replace("~", "");
                    sendMessage("1", paths, imageRow);
                }
                else
                {
                    imageRow.sended = true;
                }
            }
            catch (Exception)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Marks the group read: the server call is made only when the newest row was not sent by
        /// the current user, while local history is marked read whenever the list has a row.
        /// </summary>
        private async void UpdateMessageUnRead()
        {
            try
            {
                var itemLast = CurrencyList?.LastOrDefault();
                if (itemLast != null)
                {
                    if (itemLast.senderID != IDCrrrent)
                    {
                        await App._connectAPI.UpdateMessageUnRead(IDCrrrent, donviID, Item.groupId);
                    }
                    await _historySQLite.UpdateRead(Item.groupId);
                }
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Deletes the message chosen in ShowSelectMore after confirmation; a non-empty server
        /// reply counts as success. The first row with that MessageID is flagged IsDelete rather
        /// than removed, and the history table records the deletion.
        /// </summary>
        private async void FnDeleteMessage()
        {
            try
            {
                IsModalCopy = false;
                var IsChoose = await _common.Confirm("Cảnh báo", "Tin nhắn này sẽ bị xóa vĩnh viễn khỏi cuộc trò chuyện. Bạn có muốn xóa?", "Đồng ý", "Hủy");
                if (IsChoose)
                {
                    var result = await App._connectAPI.DeleteMessage(Item.groupId, messageID, donviID, IDCrrrent);
                    if (!string.IsNullOrEmpty(result))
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
            catch (Exception)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// DanhBas is filled by getDanhBa and used by OpenViewer; until it loads, OpenViewer can
        /// list only the current user.
        /// </summary>
        List<DanhBaObject> DanhBas;

        /// <summary>
        /// Builds ListViewer from a comma-terminated id list. For "5,7," the parts are 5, 7 and an
        /// empty tail, which is skipped; each id adds every contact with that UserID. The current
        /// user is added from the stored name and avatar when their id followed by a comma appears
        /// in the text.
        /// </summary>
        private void OpenViewer(string text)
        {
            IsLoadingInit = true;
            ListViewer = new ObservableCollection<DanhBaObject>();

            if (!string.IsNullOrEmpty(text))
            {
                var arrUsers = text.Split(',');
                if (DanhBas?.Count > 0)
                {
                    foreach (var arr in arrUsers)
                    {
                        if (!string.IsNullOrEmpty(arr))
                        {
                            long id = long.Parse(arr);
                            foreach (var item in DanhBas)
                            {
                                if (item.UserID == id)
                                {
                                    ListViewer.Add(item);
                                }
                            }
                        }
                    }
                }

                if (text.Contains(IDCrrrent.ToString() + ","))
                {
                    ListViewer.Add(new DanhBaObject { FullName = fullNameCurrent, UrlImage = urlAvatarCurrent });
                }
            }
            IsLoadingInit = false;
        }

        /// <summary>
        /// Removes both MessagingCenter subscriptions so a destroyed page no longer receives pushed
        /// messages or reload requests.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            MessagingCenter.Unsubscribe<Models.Chats.objdata>(this, "sendMessage_Room");
            MessagingCenter.Unsubscribe<string>(this, "reloadData_Room");
        }
    }
}
