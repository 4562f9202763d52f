/*
 * Shows a paged list of documents awaiting annotation, fetched with listButPheVanBanCXL. The
 * constructor starts InitData, which builds an InfiniteScrollCollection and loads page 1.
 * OnLoadMore fetches the following pages for as long as the last page held at least 10 items. Each
 * item's attachment string is split into FileDinhKem entries for display. Commands open the
 * processing page, the detail page, the work group chat and attachments, and a copy-and-share
 * modal works through the shared TextCopy and IsModalCopy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Navigation;
using CyviRo.InfiniteScrolling;
using CyviRo.Services;
using CyviRo.Commons.Settings;
using CyviRo.Commons;
using Prism.Navigation.Xaml;
using CyviRo.Models;
using Newtonsoft.Json;
using Plugin.Connectivity;
using CyviRo.Models.DashBoard.VanBan;

namespace CyviRo.ViewModels.Dashboard.DanhSachButPhe
{
    public class DanhSachButPheViewModel : ViewModelBase
    {
        private readonly ICommon _common;
        private readonly IAppSettings _appSettings;

        private InfiniteScrollCollection<LstVanBanModel> _danhSachVanBan;
        /// <summary>
        /// Replaced once in InitData. Later pages are appended to the same collection by its own
        /// load-more callback.
        /// </summary>
        public InfiniteScrollCollection<LstVanBanModel> DanhSachButPhe
        {
            get => _danhSachVanBan;
            set { SetProperty(ref _danhSachVanBan, value); }
        }
        /// <summary>
        /// Page 1 is the first request. Each load-more increments before fetching, so it asks for
        /// pages 2, 3 and so on.
        /// </summary>
        private int PageIndex = 1;
        string type, typeNew;
        private long _phongBanID;

        public Command GoHomeCommand
        {
            get => new Command(async () =>
            {
                if (IsBusy)
                    return;
                IsBusy = true;

                // Returns to the navigation root rather than the previous page.
                await NavigationService.GoBackToRootAsync();

                IsBusy = false;
            });
        }


        string _loaixuly;
        public Command goXuLyKetThuc
        {
            get
            {
                // Sends the item's QuaTrinhID as a string to XuLyVanBanView.
                return new Command<LstVanBanModel>(async (obj) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var Params = new NavigationParameters();
                    Params.Add("QuaTrinhID",obj.QuaTrinhID.ToString());

                    await NavigationService.NavigateAsync(new Uri("/XuLyVanBanView", UriKind.Relative),Params);

                    IsBusy = false;
                });
            }
        }

        public System.Windows.Input.ICommand TapTinDinhKiem
        {
            get
            {
                return new Command<Models.DashBoard.VanBan.FileDinhKem>((Models.DashBoard.VanBan.FileDinhKem obj) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    // A null attachment is ignored. Otherwise the file is opened by name and ID
                    // under the "QLVB" module.
                    if (obj != null)
                    {
                        _common.OpenFileDocument(obj.FileName, obj.ID,"",false,"QLVB");
                    }

                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// The document's work group, as the document list opens it (annotated documents are
        /// incoming: group "4" with VanBanDenID).
        /// </summary>
        public Command GoChat
        {
            get
            {
                return new Command<LstVanBanModel>(async (obj) =>
                {
                    try
                    {
                        // The busy check sits inside the try, so an exception from the lookup
                        // still clears the overlay and IsBusy in the catch.
                        if (IsBusy) return;
                        IsBusy = true;
                        _common.ShowLoading("Đang vào nhóm...");
                        var infoGr = await App._connectAPI.CheckGroupCongViec(obj.TrichYeu, "4", obj.VanBanDenID, App._appSetting.UserID, App._appSetting.DonViID);
                        _common.HideLoading();
                        // A null group means no navigation, and IsBusy is still cleared below.
                        if (infoGr != null)
                        {
                            var p = new NavigationParameters();
                            var it = new Models.Chats.Lichsu.LichSuModel();
                            it.groupCode = infoGr.groupCode;
                            it.groupId = infoGr.groupId;
                            // The displayed name is derived from the group code, not from the
                            // returned groupName.
                            it.FullName = App._common.GetNameGroupCongViec(infoGr.groupCode);
                            it.groupName = infoGr.groupName;
                            // Links the chat group to the incoming document ID.
                            it.FlagIDGroup = obj.VanBanDenID;
                            p.Add("infoGroup", it);
                            await NavigationService.NavigateAsync("/ChatCongViecView", p);
                        }
                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        _common.HideLoading();
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// The incoming document's detail and history, as the document list opens it.
        /// </summary>
        public ICommand GoChiTiet
        {
            get
            {
                return new Command<LstVanBanModel>(async (obj) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    var parameters = new NavigationParameters();
                    parameters.Add("VanBanID", obj.VanBanDenID);
                    parameters.Add("LoaiVanBan", "I");
                    await NavigationService.NavigateAsync("/ChiTietVanBanView", parameters);
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// InitData is async void and not awaited, so the constructor returns before any data
        /// arrives.
        /// </summary>
        public DanhSachButPheViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService)
        {
            _appSettings = appSettings;
            _common = common;

            InitData();
        }
        private async void InitData()
        {
            try
            {
                // IsHaveData starts true so the empty state stays hidden while the first page
                // loads.
                IsLoadingInit = true;
                IsHaveData = true;
                DanhSachButPhe = new InfiniteScrollCollection<LstVanBanModel>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;

                        // The page number advances even when the request fails. A null result then
                        // gives null >= 10, which is false, so IsPhanTrang turns false and no
                        // further loads are offered.
                        PageIndex++;

                        List<LstVanBanModel> result = await App._connectAPI.listButPheVanBanCXL(PageIndex);
                        if (result?.Count > 0)
                        {
                            foreach (LstVanBanModel item in result)
                            {
                                item.Lst_FileDinhKem = new List<Models.DashBoard.VanBan.FileDinhKem>();
                                // Each "<br/>" in the status text becomes a space so it shows on
                                // one line.
                                item.TrangThai = item.TrangThai.Replace("<br/>",@" ");
                                if (!string.IsNullOrEmpty(item.DanhSachDinhKem))
                                {
                                    // Entries are separated by '☺' and each has the form
                                    // "ID|FileName". "12|a.pdf☺13|b.doc" gives two files, an entry
                                    // with no '|' is skipped, and parts after a second '|' are
                                    // ignored.
                                    foreach (string str_temp in item.DanhSachDinhKem.Split('☺'))
                                    {
                                        if (!string.IsNullOrEmpty(str_temp))
                                        {
                                            string[] str_temp_split = str_temp.Split('|');
                                            if (str_temp_split != null && str_temp_split.Length > 1)
                                            {
                                                item.Lst_FileDinhKem.Add(new Models.DashBoard.VanBan.FileDinhKem
                                                {
                                                    ID = str_temp_split[0],
                                                    FileName = str_temp_split[1]
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Exactly 10 items allows another load, while 9 or fewer stops paging.
                        IsPhanTrang = result?.Count >= 10 ? true : false;
                        IsLoading = false;
                        return result;
                    },
                    OnCanLoadMore = () =>
                    {
                        // The collection asks this before each load-more, so paging stops once a
                        // short page has arrived.
                        return IsPhanTrang;
                    }
                };

                List<LstVanBanModel> temp = await App._connectAPI.listButPheVanBanCXL(PageIndex);
                // When the first request returns null, the spinner is cleared and the empty
                // state is shown.
                if (temp != null)
                {
                    // Same attachment parsing as in OnLoadMore, applied to the first page.
                    foreach (LstVanBanModel item in temp)
                    {
                        item.Lst_FileDinhKem = new List<Models.DashBoard.VanBan.FileDinhKem>();
                        item.TrangThai = item.TrangThai.Replace("<br/>", @" ");
                        if (!string.IsNullOrEmpty(item.DanhSachDinhKem))
                        {
                            foreach (string str_temp in item.DanhSachDinhKem.Split('☺'))
                            {
                                if (!string.IsNullOrEmpty(str_temp))
                                {
                                    string[] str_temp_split = str_temp.Split('|');
                                    if (str_temp_split != null && str_temp_split.Length > 1)
                                    {
                                        item.Lst_FileDinhKem.Add(new Models.DashBoard.VanBan.FileDinhKem
                                        {
                                            ID = str_temp_split[0],
                                            FileName = str_temp_split[1]
                                        });
                                    }
                                }
                            }
                        }
                    }
                    // Added in one call after every item has its attachment list.
                    DanhSachButPhe.AddRange(temp);
                    // Same 10-item rule as OnLoadMore decides whether scrolling can fetch page 2.
                    IsPhanTrang = temp?.Count >= 10 ? true : false;
                    // IsHaveData drives the empty state; it is false when the first page came
                    // back with no items or the request failed.
                    IsHaveData = temp?.Count > 0 ? true : false;
                    IsLoadingInit = false;
                }
                else
                {
                    IsHaveData = false;
                    IsLoadingInit = false;
                }
            }
            catch (Exception ex)
            {
                // Clears the spinner, but IsHaveData keeps the true value set above.
                IsLoadingInit = false;
                System.Diagnostics.Debugger.Break();
            }
        }

        /// <summary>
        /// Shown by ClickOpenModalCopy. ClickCloseModalCopy, ClickCopyText and ShareApp all hide
        /// it.
        /// </summary>
        bool _isModalCopy;
        public bool IsModalCopy
        {
            get => _isModalCopy;
            set { SetProperty(ref _isModalCopy, value); }
        }
        string _textCopy;
        public string TextCopy
        {
            get => _textCopy;
            set { SetProperty(ref _textCopy, value); }
        }
        bool _isOption = false;
        public bool IsOption
        {
            get => _isOption;
            set { SetProperty(ref _isOption, value); }
        }
        public Command ClickCloseModalCopy
        {
            get => new Command(() =>
            {
                IsModalCopy = false;
            });
        }
        public Command ClickOpenModalCopy
        {
            get => new Command<string>((item) =>
            {
                // TextCopy is set before the modal opens, so the copy and share actions act on the
                // tapped text.
                TextCopy = item;
                IsModalCopy = true;
            });
        }
        public Command ClickCopyText
        {
            get => new Command(async () =>
            {
                IsModalCopy = false;
                // The modal is closed first, then the text is placed on the clipboard and a
                // success toast follows.
                Plugin.Clipboard.CrossClipboard.Current.SetText(TextCopy);
                _common.Toast("Đã sao chép", 3000, ThongBao.MessageType.Success, "", "");
            });
        }

        public Command ShareApp
        {
            get => new Command(async () =>
            {
                IsModalCopy = false;
                // Shares the same TextCopy through the platform share sheet after closing the
                // modal.
                await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
                {
                    Text = TextCopy,
                    Title = "Chia sẻ tin nhắn"
                });
            });
        }

    }
    
}
