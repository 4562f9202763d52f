/*
 * Shows a paged list from ThongKeChiDaoList, filtered by string values read from the navigation
 * parameters. OnNavigatedTo captures those filters only on a new navigation and starts InitData.
 * InitData installs an InfiniteScrollCollection whose OnLoadMore hook fetches later pages, then
 * loads the first page itself. Both paths turn each row's packed DinhKem text into FileDinhKem
 * entries and flatten TrangThai. IsPhanTrang is reset from the size of each batch and decides
 * whether another page may be requested. Commands open a row's detail page, its chat group or an
 * attachment, and a copy modal lets text be copied or shared.
 */
using Prism.Navigation;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Diagnostics;
using CyviRo.Commons;
using CyviRo.Models.DashBoard.VanBan;
using CyviRo.Commons.Settings;
using CyviRo.Models.DashBoard;
using static CyviRo.Commons.Settings.ThongBao;
using CyviRo.Models.DashBoard.ThongKe_DB;
using CyviRo.InfiniteScrolling;

namespace CyviRo.ViewModels.Dashboard.DanhSachChiDao
{
    public class ThongKeChiDaoList_ByDonViViewModel : ViewModelBase
    {
        private ICommon _common;
        private IAppSettings _appSettings;

        InfiniteScrollCollection<ThongKeChiDaoList_Model> _danhSach;
        /// <summary>
        /// Stays null until InitData assigns a collection with its paging hooks attached.
        /// </summary>
        public InfiniteScrollCollection<ThongKeChiDaoList_Model> DanhSach
        {
            get { return _danhSach; }
            set
            {
                SetProperty(ref _danhSach, value);
            }
        }
        /// <summary>
        /// Set from navigation parameters in OnNavigatedTo. A null parameter value stays null
        /// because of ?.ToString().
        /// </summary>
        string _userID, _donViID, _boSoID, _loaiChiDao, _tinhTrang, _loaiThongKe, _nguoiXuLyID;
        /// <summary>
        /// Starts at 1 for the first page. Only OnLoadMore advances it, and it does so before each
        /// fetch, so the second request asks for page 2.
        /// </summary>
        private int PageIndex = 1;


        //link file đính kèm
        public ICommand TapTinDinhKiem
        {
            get
            {
                // The handler is synchronous, so IsBusy is set and cleared within one call. A null
                // attachment is ignored.
                return new Command<FileDinhKem>((obj) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    if (obj != null)
                    {
                        _common.OpenFileDocument(obj.FileName, obj.ID, "", false, "QLVB");
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand GoChiTiet
        {
            get
            {
                // The leading slash makes this an absolute Prism navigation that resets the stack.
                // QuaTrinhID is sent explicitly as null.
                return new Command<ThongKeChiDaoList_Model>(async (obj) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var param = new NavigationParameters();
                    param.Add("ButPheVanBanID", obj.VanBanDenID);
                    param.Add("QuaTrinhID", null);
                    await NavigationService.NavigateAsync("/ChiTietVanBan_ChiDaoView", param);

                    IsBusy = false;
                });
            }
        }
        public Command GoChat
        {
            get
            {
                // Looks up the chat group for the row's VanBanDenID. A null answer only hides the
                // overlay. A group that is found is copied into a LichSuModel whose FlagIDGroup
                // holds the document ID. The overlay is hidden before navigating to the chat page.
                return new Command<ThongKeChiDaoList_Model>(async (obj) =>
                {
                    // The overlay is shown after the IsBusy check.
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;
                        _common.ShowLoading("Đang vào nhóm...");

                        long ID = obj.VanBanDenID;
                        var infoGroup = await App._connectAPI.CheckGroupCongViec(obj.NoiDung, "1", ID, App._appSetting.UserID, App._appSetting.DonViID);
                        if (infoGroup != null)
                        {
                            var param = new NavigationParameters();
                            var obj1 = new Models.Chats.Lichsu.LichSuModel();

                            obj1.groupCode = infoGroup.groupCode;
                            obj1.groupId = infoGroup.groupId;
                            obj1.FullName = App._common.GetNameGroupCongViec(infoGroup.groupCode);
                            obj1.groupName = infoGroup.groupName;

                            obj1.FlagIDGroup = ID;

                            param.Add("infoGroup", obj1);

                            _common.HideLoading();
                            await NavigationService.NavigateAsync("/ChatCongViecView", param);
                        }
                        else
                        {
                            _common.HideLoading();
                        }
                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        // Any failure hides the overlay and releases IsBusy so the commands stay
                        // usable, then calls Debugger.Break.
                        _common.HideLoading();
                        IsBusy = false;
                        Debugger.Break();
                    }
                });
            }
        }

        //về trang chính
        public Command GoHomeCommand
        {
            get
            {
                // Pops back to the root page and holds IsBusy until that finishes.
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    await NavigationService.GoBackToRootAsync();
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// DanhSach is not created here; InitData builds it together with its paging hooks.
        /// </summary>
        public ThongKeChiDaoList_ByDonViViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService)
        {
            _appSettings = appSettings;
            _common = common;
        }


        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Filters are read and data loaded only for a new navigation. Coming back to this page
            // keeps the current list, filters and PageIndex.
            if (NavigationMode.New == parameters.GetNavigationMode())
            {
                try
                {
                    // Each filter is read through the parameters indexer. A failure while reading
                    // is caught below, and InitData is then skipped.
                    _userID = parameters["_userID"]?.ToString();
                    _donViID = parameters["_donViID"]?.ToString();
                    _boSoID = parameters["_boSoID"]?.ToString();
                    _loaiChiDao = parameters["_loaiChiDao"]?.ToString();

                    _tinhTrang = parameters["_tinhTrang"]?.ToString();
                    _loaiThongKe = parameters["_loaiThongKe"]?.ToString();
                    _nguoiXuLyID = parameters["_nguoiXuLyID"]?.ToString();
                    InitData();
                }
                catch (Exception ex)
                {
                    Debugger.Break();
                }
            }
        }

        async void InitData()
        {
            try
            {
                IsLoadingInit = true;
                IsHaveData = true;

                // The collection and its hooks are installed before the first fetch, so the view
                // binds to an empty list that fills when the first page arrives.
                DanhSach = new InfiniteScrollCollection<ThongKeChiDaoList_Model>
                {
                    OnLoadMore = async () =>
                    {
                        // IsLoading covers later pages only; the first page uses IsLoadingInit.
                        // PageIndex is incremented before the request.
                        IsLoading = true;
                        PageIndex++;
                        var rsNext = await App._connectAPI.ThongKeChiDaoList(_boSoID, _tinhTrang, _nguoiXuLyID, _donViID, _userID, _loaiThongKe, PageIndex);

                        if (rsNext?.Count > 0)
                        {
                            foreach (var item in rsNext)
                            {
                                //file đính kèm
                                item.Lst_FileDinhKem = new List<FileDinhKem>();
                                // A null TrangThai stays null.
                                item.TrangThai = item.TrangThai?.Replace("<br/>", " ");
                                // Same parsing as the first page. Pieces of DinhKem separated by
                                // '☺' become ID|FileName pairs, and empty pieces or pieces without
                                // '|' are skipped.
                                if (!string.IsNullOrEmpty(item.DinhKem))
                                {
                                    string[] arrFile = item.DinhKem.Split('☺');
                                    foreach (var itemFile in arrFile)
                                    {
                                        if (!string.IsNullOrEmpty(itemFile))
                                        {
                                            string[] ArrItemFile = itemFile.Split('|');
                                            if (ArrItemFile != null && ArrItemFile.Length > 1)
                                            {
                                                item.Lst_FileDinhKem.Add(new FileDinhKem()
                                                {
                                                    ID = ArrItemFile[0],
                                                    FileName = ArrItemFile[1]
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A batch of 10 or more rows allows one more request. For example, 10 rows
                        // give true, while 7 rows or a null result give false, which stops paging.
                        IsPhanTrang = rsNext?.Count >= 10 ? true : false;
                        IsLoading = false;
                        // The batch is returned to the collection as the hook's result, even when
                        // it is null.
                        return rsNext;
                    },
                    OnCanLoadMore = () =>
                    {
                        // Paging continues only while the last batch set IsPhanTrang to true.
                        return IsPhanTrang;
                    }
                };

                // Fetches the first page with the same filters that OnLoadMore later reuses.
                var rs = await App._connectAPI.ThongKeChiDaoList(_boSoID, _tinhTrang, _nguoiXuLyID, _donViID, _userID, _loaiThongKe, PageIndex);
                if (rs != null)
                {
                    // Rows are parsed before AddRange, so the view receives complete items.
                    foreach (var item in rs)
                    {
                        //file đính kèm
                        item.Lst_FileDinhKem = new List<FileDinhKem>();
                        item.TrangThai = item.TrangThai?.Replace("<br/>", " ");
                        if (!string.IsNullOrEmpty(item.DinhKem))
                        {
                            string[] arrFile = item.DinhKem.Split('☺');
                            foreach (var itemFile in arrFile)
                            {
                                if (!string.IsNullOrEmpty(itemFile))
                                {
                                    string[] ArrItemFile = itemFile.Split('|');
                                    if (ArrItemFile != null && ArrItemFile.Length > 1)
                                    {
                                        item.Lst_FileDinhKem.Add(new FileDinhKem()
                                        {
                                            ID = ArrItemFile[0],
                                            FileName = ArrItemFile[1]
                                        });
                                    }
                                }
                            }
                        }
                    }

                    DanhSach.AddRange(rs);
                    IsPhanTrang = rs?.Count >= 10 ? true : false;
                    // A non-null but empty result still goes through AddRange; this line then
                    // turns on the empty state.
                    IsHaveData = rs?.Count > 0 ? true : false;
                    IsLoadingInit = false;
                }
                else
                {
                    // A null result shows the empty state and leaves paging as it was.
                    IsHaveData = false;
                    IsLoadingInit = false;
                }
            }
            catch (Exception ex)
            {
                // Only IsLoadingInit is cleared here, and IsHaveData keeps its earlier value of
                // true. Debugger.Break is then called.
                IsLoadingInit = false;
                Debugger.Break();
            }
        }

        bool _isModalCopy;
        /// <summary>
        /// Controls whether the copy/share modal is visible. The open, close, copy and share
        /// commands all set it.
        /// </summary>
        public bool IsModalCopy
        {
            get { return _isModalCopy; }
            set
            {
                SetProperty(ref _isModalCopy, value);
            }
        }
        string _textCopy;
        public string TextCopy
        {
            get { return _textCopy; }
            set
            {
                SetProperty(ref _textCopy, value);
            }
        }

        bool _isOption;
        public bool IsOption
        {
            get { return _isOption; }
            set
            {
                SetProperty(ref _isOption, value);
            }
        }

        public Command ClickCloseModalCopy
        {
            get
            {
                return new Command(() =>
                {
                    IsModalCopy = false;
                });
            }
        }

        public Command ClickOpenModalCopy
        {
            get
            {
                // Stores the text and opens the modal. ClickCopyText and ShareApp depend on the
                // TextCopy set here.
                return new Command<string>((item) =>
                {
                    TextCopy = item;
                    IsModalCopy = true;
                });
            }
        }

        public Command ClickCopyText
        {
            get
            {
                // Closes the modal first, then puts TextCopy on the clipboard and shows a success
                // toast.
                return new Command(async () =>
                {
                    IsModalCopy = false;
                    Plugin.Clipboard.CrossClipboard.Current.SetText(TextCopy);

                    _common.Toast("Đã sao chép", 3000, MessageType.Success, "", "");
                });
            }
        }

        public Command ShareApp
        {
            get
            {
                // Closes the modal and opens the system share sheet with TextCopy as the text.
                return new Command(async () =>
                {
                    IsModalCopy = false;
                    await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
                    {
                        Text = TextCopy,
                        Title = "Chia sẻ tin nhắn"
                    });
                });
            }
        }
    }
}
