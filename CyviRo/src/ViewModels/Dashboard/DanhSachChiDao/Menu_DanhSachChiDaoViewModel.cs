/*
 * Shows a paged list of ChiDao records filtered by a date range, a DonVi item and a NguoiThucHien
 * item, and offers navigation to add, edit and delete them. The constructor loads the two filter
 * lists and sets a default 90-day range, then calls Get_listChiDaoInsApp. That method runs again
 * when a filter item is selected, on DateChange, when the calendar returns through OnNavigatedTo,
 * and after a successful delete. Each run replaces DanhSachChiDao with a new
 * InfiniteScrollCollection, which fetches page 1 at once and later pages through OnLoadMore while
 * IsPhanTrang stays true. Commands share the IsBusy flag from ViewModelBase to block overlapping
 * taps, and the copy and share commands share TextCopy through a small modal.
 */
using Acr.UserDialogs;
using Prism.Navigation;
using CyviRo.Commons.Settings;
using CyviRo.InfiniteScrolling;
using CyviRo.Models.DashBoard.ChiDao;
using CyviRo.Models.DashBoard.VanBan;
using Plugin.Clipboard;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Dashboard.DanhSachChiDao
{
    public class Menu_DanhSachChiDaoViewModel : ViewModelBase
    {
        private bool _tuNgay_denNgay;
        public bool tuNgay_denNgay
        {
            get { return _tuNgay_denNgay; }
            set { SetProperty(ref _tuNgay_denNgay, value); }
        }

        private InfiniteScrollCollection<ChiDao_ListApp_Model> _DanhSachChiDao;

        public InfiniteScrollCollection<ChiDao_ListApp_Model> DanhSachChiDao
        {
            get { return _DanhSachChiDao; }
            set { SetProperty(ref _DanhSachChiDao, value); }
        }

        private ObservableCollection<DanhMuc_Lst> _dmDonVis;

        public ObservableCollection<DanhMuc_Lst> DmDonVis
        {
            get { return _dmDonVis; }
            set { SetProperty(ref _dmDonVis, value); }
        }

        private ObservableCollection<DanhMuc_Lst> _DmNguoiThucHien;

        public ObservableCollection<DanhMuc_Lst> DmNguoiThucHien
        {
            get { return _DmNguoiThucHien; }
            set { SetProperty(ref _DmNguoiThucHien, value); }
        }

        /// <summary>
        /// Setting a non-null item reloads the list from page 1. The SetProperty result is not
        /// checked, so setting the same item again still reloads. Setting null changes the filter
        /// without a reload.
        /// </summary>
        private DanhMuc_Lst _DonViItem;

        public DanhMuc_Lst DonViItem
        {
            get { return _DonViItem; }
            set
            {
                SetProperty(ref _DonViItem, value);
                if (value != null)
                {
                    Get_listChiDaoInsApp();
                }
            }
        }

        /// <summary>
        /// Follows the same reload rule as DonViItem, and both filter values are sent on every list
        /// request.
        /// </summary>
        private DanhMuc_Lst _NguoiThucHienItem;

        public DanhMuc_Lst NguoiThucHienItem
        {
            get { return _NguoiThucHienItem; }
            set
            {
                SetProperty(ref _NguoiThucHienItem, value);
                if (value != null)
                {
                    Get_listChiDaoInsApp();
                }
            }
        }

        /// <summary>
        /// Setting TuNgay or DenNgay does not reload the list; the refresh comes from DateChange or
        /// OnNavigatedTo.
        /// </summary>
        private DateTime? _tuNgay;
        public DateTime? TuNgay
        {
            get { return _tuNgay; }
            set { SetProperty(ref _tuNgay, value); }
        }

        private DateTime? _denNgay;
        public DateTime? DenNgay
        {
            get { return _denNgay; }
            set { SetProperty(ref _denNgay, value); }
        }

        public Command DateChange => new Command(() =>
        {
            Get_listChiDaoInsApp();
        });

        /// <summary>
        /// Opens the calendar as a modal page; the chosen range comes back as the dateStart and
        /// dateEnd parameters handled in OnNavigatedTo.
        /// </summary>
        public Command GoPageCalendarView => new Command(async () =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await NavigationService.NavigateAsync("CalendarMutiDateView", null, useModalNavigation: true);
            IsBusy = false;
        });

        /// <summary>
        /// These keys are passed to getListDanhMuc and select which category list the server
        /// returns.
        /// </summary>
        private string keygetDMNguoiThucHien = "NguoiThucHienByDonVi";
        private string keygetDMDonVI = "DM_DonViThucHien";

        /// <summary>
        /// Expression-bodied commands build a new Command on every read, so re-entry is blocked by
        /// the shared IsBusy flag and not by the command object. A null attachment is ignored.
        /// </summary>
        public ICommand TapTinDinhKiem => new Command<FileDinhKem>(obj =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            if (obj != null)
            {
                App._common.OpenFileDocument(obj.FileName, obj.ID, "", false, "QLVB");
            }
            IsBusy = false;
        });
        /// <summary>
        /// The leading slash makes Prism navigate absolutely, replacing the navigation stack with
        /// the edit page. The record is identified only by the "chidaoid" parameter.
        /// </summary>
        public ICommand GoChiTiet => new Command<ChiDao_ListApp_Model>(async (obj) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            NavigationParameters navigationParams = new NavigationParameters();
            navigationParams.Add("chidaoid", obj.ChiDaoID);
            await NavigationService.NavigateAsync(new Uri("/Menu_SuaChiDaoView", UriKind.Relative), navigationParams);
            IsBusy = false;
        });
        public ICommand ThemChiDao => new Command<ChiDao_ListApp_Model>(async (obj) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await NavigationService.NavigateAsync(new Uri("/ThemMoiChiDaoView", UriKind.Relative));
            IsBusy = false;
        });

        /// <summary>
        /// Asks for confirmation first, and declining leaves the list untouched. XoaChiDao signals
        /// failure with -1; any other value counts as success.
        /// </summary>
        public ICommand GoDelete => new Command<ChiDao_ListApp_Model>(async (obj) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                var confirmResult = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig { Message = "Xác nhận xóa ?", OkText = "Có", CancelText = "Không" });
                if (confirmResult)
                {
                    App._common.ShowLoading("");
                    var result = await App._connectAPI.XoaChiDao(obj.ChiDaoID.ToString());
                    if (result != -1)
                    {
                        // The reload is an async void call, so the success toast appears while the
                        // new first page is still loading.
                        Get_listChiDaoInsApp();
                        App._common.Toast("Xóa thành công.", 2000, 1);
                    }
                    else
                    {
                        App._common.Toast("Xóa không thành công.", 2000, 3, "style", "background");
                    }
                    App._common.HideLoading();
                }
            }
            catch (Exception ex)
            {
                App._common.Toast("Xóa không thành công.", 2000, 3, "style", "background");
                App._common.HideLoading();
                Debugger.Break();
            }
            // Reached after the try or the catch, so a failed delete still releases IsBusy.
            IsBusy = false;
        });
        public Menu_DanhSachChiDaoViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            tuNgay_denNgay = false;
            // Both dates are truncated to midnight and span 91 calendar days, today included. They
            // are written to the backing fields, so no property notifications fire during
            // construction.
            _tuNgay = DateTime.Now.Date.AddDays(-90); ;
            _denNgay = DateTime.Now.Date;
            // This fixed first entry has Value 0, so selecting it sends "0" as the unit filter.
            // The fetched units are appended after it.
            DmDonVis = new ObservableCollection<DanhMuc_Lst>
            {
                new DanhMuc_Lst
                {
                    Value = 0,
                    Text = "Tất cả.",
                }
            };
            DmNguoiThucHien = new ObservableCollection<DanhMuc_Lst>();
            // These three async void calls are not awaited, so they run concurrently. The first
            // list request goes out before any item is selected and sends null for both filters.
            GetDanhSachDonViThucHien();
            GetDanhSachNguoiThucHien();
            Get_listChiDaoInsApp();
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Both dates come back from the calendar; the list is fetched once, with the two.
            if (parameters.ContainsKey("dateStart"))
            {
                // DateTime.Parse reads the parameter's string form with the current culture. A
                // value that does not parse throws, because nothing here catches it.
                TuNgay = DateTime.Parse((parameters["dateStart"]).ToString());
            }
            if (parameters.ContainsKey("dateEnd"))
            {
                DenNgay = DateTime.Parse((parameters["dateEnd"]).ToString());
                Get_listChiDaoInsApp();
            }
        }
        /// <summary>
        /// Appends the performers for the DonViID and UserID in app settings, not for the selected
        /// DonViItem. On an empty result or an exception, the list stays as it was.
        /// </summary>
        public async void GetDanhSachNguoiThucHien()
        {
            try
            {
                var lst = await App._connectAPI.getListDanhMuc(keygetDMNguoiThucHien, App._appSetting.DonViID.ToString(), App._appSetting.UserID.ToString());
                if (lst?.Count > 0)
                {
                    foreach (var item in lst)
                    {
                        DmNguoiThucHien.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }
        /// <summary>
        /// Appends units after the fixed first entry and passes null in place of a user ID. If the
        /// request fails, only that first entry remains.
        /// </summary>
        public async void GetDanhSachDonViThucHien()
        {
            try
            {
                var lst = await App._connectAPI.getListDanhMuc(keygetDMDonVI, App._appSetting.DonViID.ToString(), null);
                if (lst?.Count > 0)
                {
                    foreach (var item in lst)
                    {
                        DmDonVis.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
            }
        }
        /// <summary>
        /// Each call starts over from page 1 with a new collection, so the view drops the old items
        /// at once. IsLoadingInit marks the first-page load and IsLoading marks later pages.
        /// IsHaveData is set to true before the request, so the empty state does not show during
        /// it.
        /// </summary>
        public async void Get_listChiDaoInsApp()
        {
            try
            {
                {
                    // This counter is local to the call and captured by OnLoadMore, so each new
                    // collection counts its own pages.
                    int PageIndex = 1;
                    IsLoadingInit = true;
                    IsHaveData = true;
                    DanhSachChiDao = new InfiniteScrollCollection<ChiDao_ListApp_Model>()
                    {
                        OnLoadMore = async () =>
                        {
                            IsLoading = true;
                            // load the next page
                            int page = PageIndex++;
                            // return the items that need to be added
                            var lst = await App._connectAPI.listChiDaoInsApp(TuNgay, DenNgay, DonViItem?.Value?.ToString(), NguoiThucHienItem?.Value?.ToString(), PageIndex);
                            if (lst?.Count > 0)
                                foreach (var item in lst)
                                {
                                    item.Lst_FileDinhKem = new List<FileDinhKem>();
                                    item.TenTinhTrang = item.TenTinhTrang.Replace("<br/>", " ");
                                    if (!string.IsNullOrEmpty(item.ListFile))
                                    {
                                        // ListFile holds attachments separated by '☺', each
                                        // written as ID and file name separated by '|'. For
                                        // "5|a.pdf☺6|b.doc" this yields two FileDinhKem entries.
                                        // Empty pieces, and pieces without a '|', are skipped.
                                        foreach (var file in item.ListFile.Split('☺'))
                                        {
                                            if (!string.IsNullOrEmpty(file))
                                            {
                                                var fileInfo = file.Split('|');
                                                if (fileInfo != null && fileInfo.Length > 1)
                                                {
                                                    item.Lst_FileDinhKem.Add(new FileDinhKem
                                                    {
                                                        ID = fileInfo[0],
                                                        FileName = fileInfo[1],
                                                    });
                                                }
                                            }
                                        }
                                    }
                                }
                            // A full page is taken to be 10 items. A page with fewer than 10
                            // items, or a null result, sets IsPhanTrang to false, and
                            // OnCanLoadMore then stops further requests. For example, pages of 10,
                            // 10 and 4 items load three pages and then stop.
                            IsPhanTrang = lst?.Count >= 10;
                            IsLoading = false;
                            return lst;
                        },
                        OnCanLoadMore = () =>
                        {
                            return IsPhanTrang;
                        }
                    };
                    // Keeps a reference to the collection this call created. If another reload
                    // replaces DanhSachChiDao during the await below, this result belongs to older
                    // filters and is dropped. The newer call then clears IsLoadingInit.
                    var danhSach = DanhSachChiDao;
                    var result = await App._connectAPI.listChiDaoInsApp(TuNgay, DenNgay, DonViItem?.Value?.ToString(), NguoiThucHienItem?.Value?.ToString(), PageIndex);
                    if (danhSach != DanhSachChiDao)
                        return;
                    if (result != null)
                    {
                        foreach (var item in result)
                        {
                            // Page 1 gets the same attachment parsing as the pages loaded in
                            // OnLoadMore.
                            item.Lst_FileDinhKem = new List<FileDinhKem>();
                            item.TenTinhTrang = item.TenTinhTrang.Replace("<br/>", " ");
                            if (!string.IsNullOrEmpty(item.ListFile))
                            {
                                foreach (var file in item.ListFile.Split('☺'))
                                {
                                    if (!string.IsNullOrEmpty(file))
                                    {
                                        var fileInfo = file.Split('|');
                                        if (fileInfo != null && fileInfo.Length > 1)
                                        {
                                            item.Lst_FileDinhKem.Add(new FileDinhKem
                                            {
                                                ID = fileInfo[0],
                                                FileName = fileInfo[1],
                                            });
                                        }
                                    }
                                }
                            }
                        }
                        // Page 1 is added here and not by OnLoadMore, whose first call continues
                        // with page 2. IsHaveData turns false when page 1 comes back empty.
                        DanhSachChiDao.AddRange(result);
                        IsPhanTrang = result?.Count >= 10;
                        IsHaveData = result?.Count > 0;
                    }
                    IsLoadingInit = false;
                }
            }
            catch (Exception ex)
            {
                // Clears the initial-load flag so a failed request does not leave the view in its
                // loading state.
                IsLoadingInit = false;
                Debugger.Break();
            }
        }

        public bool IsModalCopy
        {
            get { return _isModalCopy; }
            set { SetProperty(ref _isModalCopy, value); }
        }
        private bool _isModalCopy;
        public string TextCopy
        {
            get { return _textCopy; }
            set { SetProperty(ref _textCopy, value); }
        }
        private string _textCopy;

        public Command ClickCloseModalCopy => new Command(() =>
        {
            IsModalCopy = false;
        });

        /// <summary>
        /// Stores the text passed in and shows the modal. ClickCopyText and ShareApp both act on
        /// this stored TextCopy.
        /// </summary>
        public Command ClickOpenModalCopy => new Command<string>((item) =>
        {
            TextCopy = item;
            IsModalCopy = true;
        });

        /// <summary>
        /// Closes the modal before copying, and the toast confirms the copy in the success style.
        /// </summary>
        public Command ClickCopyText => new Command(async () =>
        {
            IsModalCopy = false;
            CrossClipboard.Current.SetText(TextCopy);
            App._common.Toast("Đã sao chép", 3000, ThongBao.MessageType.Success);
        });
        /// <summary>
        /// Closes the modal, then hands TextCopy to the platform share sheet through
        /// Xamarin.Essentials.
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

        public bool IsOption
        {
            get { return _isOption; }
            set { SetProperty(ref _isOption, value); }
        }
        private bool _isOption;
    }
}
