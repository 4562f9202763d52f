/*
 * Shows one document's detail and its processing history, loaded once when the page is first
 * navigated to with the "VanBanID" and "LoaiVanBan" parameters. OnNavigatedTo stores these, then
 * InItData fetches the detail and then the history through App._connectAPI, setting IsLoadingInit
 * and IsHaveData around the calls. ChiTiet points at the incoming part of the detail if there is
 * one, otherwise at the outgoing part, and GoChat uses the same detail to open or join a work chat
 * group. A copy modal shares TextCopy between its open, copy, share and forward commands, and most
 * commands use IsBusy to ignore taps while another action runs.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using CyviRo.HttpConnect;
using CyviRo.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.Clipboard;
using CyviRo.Models.DashBoard.VanBan;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Models.DashBoard.ChiDao;
using CyviRo.Models.Chats.Lichsu;

namespace CyviRo.ViewModels.Dashboard.DanhSachVanBan
{
    class ChiTietVanBanViewModel : ViewModelBase
    {
        ICommon _common;
        private List<Quatrinh> _quatrinh;
        public List<Quatrinh> Quatrinh
        {
            get { return _quatrinh; }
            set { SetProperty(ref _quatrinh, value); }
        }
        private VanBanModel_Di_Den _chitiet;
        public VanBanModel_Di_Den ChiTiet
        {
            get { return _chitiet; }
            set { SetProperty(ref _chitiet, value); }
        }
        private ChiTietVanBanModel _chitiet_QuaTrinh;
        public ChiTietVanBanModel ChiTiet_QuaTrinh
        {
            get { return _chitiet_QuaTrinh; }
            set { SetProperty(ref _chitiet_QuaTrinh, value); }
        }
        /// <summary>
        /// Starts at "1" and is changed only by ChonLoaiChiTiet, which stores the string the view
        /// passes as the command parameter.
        /// </summary>
        private string _loaiChiTiet = "1";
        public string LoaiChiTiet
        {
            get { return _loaiChiTiet; }
            set { SetProperty(ref _loaiChiTiet, value); }
        }
        /// <summary>
        /// Set only in OnNavigatedTo and passed unchanged, possibly null, to both API calls.
        /// </summary>
        string _VanBanID;
        private string _loaivanban;
        public string LoaiVanBan
        {
            get
            {
                return _loaivanban;
            }
            set
            {
                SetProperty(ref _loaivanban, value);
            }
        }
        public ChiTietVanBanViewModel(INavigationService navigationService, ICommon common) : base(navigationService)
        {
            _common = common;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only a New navigation loads data, so coming back to this page from a later page
            // keeps what was already loaded.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                _VanBanID = parameters["VanBanID"]?.ToString();
                LoaiVanBan = parameters["LoaiVanBan"]?.ToString();
                InItData();
            }
        }
        /// <summary>
        /// async void, so OnNavigatedTo does not wait for it; every failure is caught here and
        /// shown as the no-data state.
        /// </summary>
        private async void InItData()
        {
            try
            {
                IsLoadingInit = true;
                IsHaveData = true;
                var ChiTiet_QuaTrinh_temp = await App._connectAPI.getDetail_VanBan(_VanBanID, LoaiVanBan);

                if (ChiTiet_QuaTrinh_temp != null)
                {
                    ChiTiet_QuaTrinh = ChiTiet_QuaTrinh_temp;
                    // An unset DateTime formats as "01/01/0001"; such a date is treated as missing
                    // and cleared to null, and a missing part or date skips the check through the
                    // null-conditional operators.
                    if (ChiTiet_QuaTrinh.vbdi?.NgayVanBan?.ToString("dd/MM/yyyy") == "01/01/0001") ChiTiet_QuaTrinh.vbdi.NgayVanBan = null;
                    if (ChiTiet_QuaTrinh.vbden?.NgayVanBan?.ToString("dd/MM/yyyy") == "01/01/0001") ChiTiet_QuaTrinh.vbden.NgayVanBan = null;
                    // The incoming part wins when both are present; if both are null, ChiTiet is
                    // null.
                    ChiTiet = ChiTiet_QuaTrinh.vbden != null ? ChiTiet_QuaTrinh.vbden : ChiTiet_QuaTrinh.vbdi;
                }
                // The history is requested even when the detail came back null, and a null history
                // leaves Quatrinh as it was.
                var Quatrinh_temp = await App._connectAPI.getQuaTrinh_VanBan(_VanBanID, LoaiVanBan);
                if (Quatrinh_temp != null)
                {
                    Quatrinh = Quatrinh_temp;
                }

                // Whether the page has data depends only on the detail, not on the history.
                IsHaveData = ChiTiet_QuaTrinh == null ? false : true;
                IsLoadingInit = false;
            }
            catch (Exception)
            {
                IsHaveData = false;
                IsLoadingInit = false;
            }
        }
        public Command GoChat
        {
            get
            {
                return new Command(async () =>
                {
                    // The loading overlay appears only after the IsBusy check, so a second tap
                    // while busy does not show it.
                    try
                    {
                        if (!IsBusy)
                        {
                            IsBusy = true;
                            _common.ShowLoading("Đang vào nhóm...");
                            // A VanBanDenID of 0 picks the incoming ID here, and the title and
                            // type below use the same test. So a 0 ID joins with the incoming
                            // title and type "4".
                            long FlagIDGroup = ChiTiet_QuaTrinh.vbden?.VanBanDenID >= 0 ? long.Parse(ChiTiet_QuaTrinh.vbden?.VanBanDenID.ToString()) : long.Parse(ChiTiet_QuaTrinh.vbdi?.VanBanDiID?.ToString());
                            // Arguments are the summary, a type code ("4" incoming, "5" outgoing),
                            // the document ID, and the current user and unit from app settings.
                            var info = await App._connectAPI.CheckGroupCongViec(
                                ChiTiet_QuaTrinh.vbden?.VanBanDenID >= 0 ? ChiTiet_QuaTrinh.vbden?.TrichYeu : ChiTiet_QuaTrinh.vbdi?.TrichYeu,
                                ChiTiet_QuaTrinh.vbden?.VanBanDenID >= 0 ? "4" : "5",
                                FlagIDGroup,
                                App._appSetting.UserID,
                                App._appSetting.DonViID);
                            // A null result means no group was returned: the overlay is hidden and
                            // the page stays.
                            if (info != null)
                            {
                                NavigationParameters navigationParameters = new NavigationParameters();
                                LichSuModel jobGroup = new LichSuModel();
                                jobGroup.groupCode = info.groupCode;
                                jobGroup.groupId = info.groupId;
                                jobGroup.FullName = App._common.GetNameGroupCongViec(info.groupCode);
                                jobGroup.groupName = info.groupName;
                                // FlagIDGroup travels with the group so the chat page gets the
                                // same document ID used for the lookup.
                                jobGroup.FlagIDGroup = FlagIDGroup;
                                navigationParameters.Add("infoGroup", jobGroup);
                                // The overlay is hidden before navigating, so it does not stay
                                // over the chat page.
                                _common.HideLoading();
                                await NavigationService.NavigateAsync(new Uri("/ChatCongViecView", UriKind.Relative), navigationParameters);
                            }
                            else
                            {
                                _common.HideLoading();
                            }
                            // Cleared only after the navigation task finishes, so taps during the
                            // transition are ignored.
                            IsBusy = false;
                        }
                    }
                    catch (Exception)
                    {
                        _common.HideLoading();
                        IsBusy = false;
                        Debugger.Break();
                    }
                });
            }
        }
        /// <summary>
        /// A null attachment is ignored; otherwise its name and FileID are passed to
        /// _common.OpenFileDocument with an empty string, false and "QLVB".
        /// </summary>
        public ICommand TapTinDinhKiem => new Command<Models.DashBoard.VanBan.TEPDINHKEM>(obj =>
        {
            if (IsBusy) return;
            IsBusy = true;
            if (obj != null) _common.OpenFileDocument(obj.TenFile, obj.FileID, "", false, "QLVB");
            IsBusy = false;
        });

        public Command GoHomeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    // Returns to the root page of the navigation stack, dropping every page in
                    // between.
                    await NavigationService.GoBackToRootAsync();
                    IsBusy = false;
                });
            }
        }

        public Command ChonLoaiChiTiet => new Command<string>((id) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            LoaiChiTiet = id;
            IsBusy = false;
        });

        private bool _isModalCopy;
        public bool IsModalCopy { get { return _isModalCopy; } set { SetProperty(ref _isModalCopy, value); } }
        private string _textCopy;
        public string TextCopy { get { return _textCopy; } set { SetProperty(ref _textCopy, value); } }
        private bool _isOption;
        public bool IsOption { get { return _isOption; } set { SetProperty(ref _isOption, value); } }
        public Command ClickCloseModalCopy => new Command(() =>
        {
            IsModalCopy = false;
        });
        /// <summary>
        /// The text stays in TextCopy after the modal closes; the copy, share and forward commands
        /// all read it from there.
        /// </summary>
        public Command ClickOpenModalCopy => new Command<string>((item) =>
        {
            TextCopy = item;
            IsModalCopy = true;
        });
        public Command ClickCopyText => new Command(async () =>
        {
            IsModalCopy = false;
            // The modal is closed before the clipboard write, and the confirmation toast stays for
            // 3000 ms.
            CrossClipboard.Current.SetText(TextCopy);
            _common.Toast("Đã sao chép", 3000, ThongBao.MessageType.Success);
        });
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
        /// Forwards TextCopy to the shared chat page as "myUrl" with "img" set to "0"; the modal
        /// closes only after the navigation task finishes.
        /// </summary>
        public Command ClickChuyenTiep => new Command(async () =>
        {
            if (!IsBusy)
            {
                IsBusy = true;
                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("myUrl", TextCopy);
                navigationParameters.Add("img", "0");
                await NavigationService.NavigateAsync(new Uri("/ChatSharedImageView", UriKind.Relative), navigationParameters);
                IsModalCopy = false;
                IsBusy = false;
            }
        });
    }
}
