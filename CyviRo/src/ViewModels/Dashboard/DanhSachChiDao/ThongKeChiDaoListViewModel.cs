/*
 * Loads the rows returned by TK_getListThongKeChiDao for the current user into DanhSachChiDao,
 * turning each row's packed DinhKem text into FileDinhKem entries and its TrangThai into plain
 * text, then offers commands that open a row's detail, processing, forwarding or chat page, or one
 * of its attachments. Each navigating command checks and sets the base class's IsBusy flag, so a
 * second tap while one is running is dropped. The copy modal works in two steps:
 * ClickOpenModalCopy stores TextCopy and shows the modal, then ClickCopyText or ShareApp uses that
 * text and hides it.
 */
using Prism.Navigation;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using System.Diagnostics;
using CyviRo.Commons;
using CyviRo.Models.DashBoard.VanBan;
using CyviRo.Commons.Settings;
using CyviRo.Models.DashBoard;
using static CyviRo.Commons.Settings.ThongBao;
using CyviRo.Models.DashBoard.ChiDao;

namespace CyviRo.ViewModels.Dashboard.DanhSachChiDao
{
    public class ThongKeChiDaoListViewModel : ViewModelBase
    {
        private ICommon _common;
        private IAppSettings _appSettings;
        ObservableCollection<ThongKeChiDaoModel> _danhSachChiDao;
        /// <summary>
        /// InitData replaces this with a new collection on each load, and SetProperty notifies the
        /// view that the instance has changed.
        /// </summary>
        public ObservableCollection<ThongKeChiDaoModel> DanhSachChiDao
        {
            get { return _danhSachChiDao; }
            set
            {
                SetProperty(ref _danhSachChiDao, value);
            }
        }

        string type;
        string typeNew;
        private int PageIndex = 1;
        long _phongBanID;
        string _loaixuly;



        /// <summary>
        /// Each read of a command property builds a new Command, so no state lives in the command
        /// and IsBusy alone guards re-entry. The leading slash makes this an absolute Prism
        /// navigation, which resets the stack instead of pushing a page. QuaTrinhID is sent
        /// explicitly as null.
        /// </summary>
        public ICommand GoChiTiet
        {
            get
            {
                return new Command<ThongKeChiDaoModel>(async (obj) =>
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
        /// <summary>
        /// The row's VanBanDenID is sent twice, under both the VanBanID and VanBanDenID keys.
        /// </summary>
        public Command goNhapNoiDungXL
        {
            get
            {
                return new Command<ThongKeChiDaoModel>(async (obj) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var param = new NavigationParameters();
                    param.Add("VanBanID", obj.VanBanDenID);
                    param.Add("VanBanDenID", obj.VanBanDenID);

                    await NavigationService.NavigateAsync("/nhapNoiDungXuLyView", param);

                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// QuaTrinhID is passed as a string here, while goChuyenVanBan passes the raw value.
        /// </summary>
        public Command goXuLyKetThuc
        {
            get
            {
                return new Command<ThongKeChiDaoModel>(async (obj) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var param = new NavigationParameters();
                    param.Add("QuaTrinhID", obj.QuaTrinhID.ToString());
                    await NavigationService.NavigateAsync("/XuLyVanBanView", param);

                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Asks the server for the chat group linked to the row's VanBanDenID. A null answer only
        /// hides the overlay and stays on this page. A group that is found is copied into a
        /// LichSuModel whose FlagIDGroup holds the document ID. The overlay is hidden before
        /// navigating to the chat page.
        /// </summary>
        public Command GoChat
        {
            get
            {
                return new Command<ThongKeChiDaoModel>(async (obj) =>
                {
                    // The loading overlay is shown after the IsBusy check.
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
                        // Any failure in the lookup or the navigation hides the overlay and
                        // releases IsBusy, so the commands stay usable, then calls Debugger.Break.
                        _common.HideLoading();
                        IsBusy = false;
                        Debugger.Break();
                    }
                });
            }
        }
        /// <summary>
        /// IsXuLy is true only when _loaixuly equals "4". It is false in every other case, so the
        /// key is present on every navigation.
        /// </summary>
        public Command goChuyenVanBan
        {
            get
            {
                return new Command<ThongKeChiDaoModel>(async (obj) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var param = new NavigationParameters();
                    param.Add("ButPheVanBanID", obj.VanBanDenID);
                    param.Add("QuaTrinhID", obj.QuaTrinhID);

                    if (_loaixuly == "4")
                    {
                        param.Add("IsXuLy", true);
                    }
                    else
                    {
                        param.Add("IsXuLy", false);
                    }
                    await NavigationService.NavigateAsync("/ButPheVanBanView", param);

                    IsBusy = false;
                });
            }
        }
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
        //về trang chính
        public Command GoHomeCommand
        {
            get
            {
                // Pops back to the root page of the navigation stack and holds IsBusy until that
                // finishes.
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
        /// An empty collection is created up front so the bound list is never null before the first
        /// load.
        /// </summary>
        public ThongKeChiDaoListViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService)
        {
            _appSettings = appSettings;
            _common = common;
            DanhSachChiDao = new ObservableCollection<ThongKeChiDaoModel>();
        }


        /// <summary>
        /// InitData runs on every arrival at this page, including a return from another page, so
        /// the list is reloaded each time. Because InitData is async void, this method returns
        /// before the data arrives.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            InitData();
        }

        async void InitData()
        {
            try
            {
                // IsHaveData starts as true and is cleared only when the result is null or empty,
                // or when the call fails.
                IsLoadingInit = true;
                IsHaveData = true;

                // A fresh collection keeps rows from an earlier load from being added a second
                // time.
                DanhSachChiDao = new ObservableCollection<ThongKeChiDaoModel>();

                var rs = await App._connectAPI.TK_getListThongKeChiDao(_appSettings.UserID.ToString());
                // The lifted comparison rs?.Count > 0 is false both for a null result and for an
                // empty one, so both lead to the empty state.
                if (rs?.Count > 0)
                {
                    foreach (var item in rs)
                    {
                        //file đính kèm
                        item.Lst_FileDinhKem = new List<FileDinhKem>();
                        // TrangThai arrives with HTML line breaks, which are flattened to spaces
                        // for plain display. A null TrangThai stays null.
                        item.TrangThai = item.TrangThai?.Replace("<br/>", " ");
                        // DinhKem holds pieces separated by '☺', and each piece has the form
                        // ID|FileName. For example "12|a.pdf☺☺34|b.docx☺" splits into "12|a.pdf",
                        // "", "34|b.docx" and "". The empty pieces are skipped, which leaves two
                        // files.
                        if (!string.IsNullOrEmpty(item.DinhKem))
                        {
                            string[] arrFile = item.DinhKem.Split('☺');
                            foreach (var itemFile in arrFile)
                            {
                                if (!string.IsNullOrEmpty(itemFile))
                                {
                                    // A piece with no '|' gives a one-element array and is
                                    // skipped. For "5|a|b" only ID "5" and FileName "a" are kept.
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
                        DanhSachChiDao.Add(item);
                    }
                }
                else
                {
                    IsHaveData = false;
                }
                IsLoadingInit = false;
            }
            catch (Exception ex)
            {
                // A failure clears both flags, so the view shows its empty state instead of a
                // spinner, then calls Debugger.Break.
                IsHaveData = false;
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

        /// <summary>
        /// This must run before ClickCopyText or ShareApp, since both act on the TextCopy stored
        /// here.
        /// </summary>
        public Command ClickOpenModalCopy
        {
            get
            {
                return new Command<string>((item) =>
                {
                    TextCopy = item;
                    IsModalCopy = true;
                });
            }
        }

        /// <summary>
        /// Closes the modal first, then puts TextCopy on the clipboard and shows a success toast.
        /// </summary>
        public Command ClickCopyText
        {
            get
            {
                return new Command(async () =>
                {
                    IsModalCopy = false;
                    Plugin.Clipboard.CrossClipboard.Current.SetText(TextCopy);

                    _common.Toast("Đã sao chép", 3000, MessageType.Success, "", "");
                });
            }
        }

        /// <summary>
        /// Closes the modal and opens the system share sheet with TextCopy as the text.
        /// </summary>
        public Command ShareApp
        {
            get
            {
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
