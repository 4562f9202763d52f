/*
 * Backs the side menu: it builds a fixed list of menu entries and shows the user's name and
 * avatar, which it takes from app settings. Both are read again whenever a "sendInfoUser" message
 * arrives. ChonMenuCommand routes by entry ID: "DX" logs out, "TC" navigates home and then
 * broadcasts "SetHome", and every other entry navigates to its own Navigation path. Logout clears
 * the login flag, local chat history, online presence and the platform token. It then asks whether
 * to remember the account and chooses the login page from the answer.
 */
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.HttpConnect;
using CyviRo.Interfaces;
using CyviRo.Models.Login;
using CyviRo.Models.Setting;
using CyviRo.Models.SQLite.LichSuChats;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace CyviRo.ViewModels.MenuLeft
{
    public class MasterDetailPageViewModel : ViewModelBase
    {
        private IAppSettings _appSetting;
        private ICommon _common;
        private Ilogin _ilogin;
        /// <summary>
        /// This instance is created in the constructor and used only by Logout, both for removing
        /// online presence and for the senderID passed to the token deletion.
        /// </summary>
        private ConnectServices _connectAPI;
        private string _avatarbase64;
        private string _hoTen;

        public ObservableCollection<MenuLeftModel> MenuLeftList { get; set; }
        public string AvatarBase64
        {
            get { return _avatarbase64; }
            set { SetProperty(ref _avatarbase64, value); }
        }
        public string HoTen
        {
            get { return _hoTen; }
            set { SetProperty(ref _hoTen, value); }
        }
        public Command ChonMenuCommand
        {
            get
            {
                return new Command<MenuLeftModel>(async (item) =>
                {
                    if (item != null)
                    {
                        // Most entries have a null ID and therefore take the default branch.
                        switch (item.ID)
                        {
                            case "DX":
                                {
                                    Logout();
                                    break;
                                }
                            case "TC":
                                {
                                    await NavigationService.NavigateAsync(item.Navigation);
                                    // Sent after navigation completes, with an empty string as
                                    // sender, so that subscribers to "SetHome" can react once the
                                    // home page is shown.
                                    MessagingCenter.Send<string>(string.Empty, "SetHome");
                                    break;

                                }
                            default:
                                {
                                    await NavigationService.NavigateAsync(item.Navigation);
                                    break;
                                }
                        }
                    }
                });
            }
        }

        public Command ThongTinCaNhanCM
        {
            get
            {
                return new Command(async () =>
                {
                    // Prevents a second tap from stacking another navigation to the profile page.
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    await NavigationService.NavigateAsync(new Uri("/NavigationPage/ThongTinCaNhanView", UriKind.Relative));
                    IsBusy = false;
                });
            }
        }

        public MasterDetailPageViewModel(INavigationService navigationService,
            IAppSettings appSettings, ICommon common, Ilogin ilogin) : base(navigationService)
        {
            _appSetting = appSettings;
            _common = common;
            _ilogin = ilogin;
            HoTen = _appSetting.FullName;
            AvatarBase64 = _appSetting.Base64Avatar;

            _connectAPI = new ConnectServices();
            MenuLeftList = new ObservableCollection<MenuLeftModel>();
            MenuLeftList.Add(new MenuLeftModel
            { ID = "TC", TenChucNang = "Trang chủ", Icon = "home", Navigation = "NavigationPage/MainTabbedPageView" });
            MenuLeftList.Add(new MenuLeftModel
            { ID = null, TenChucNang = "Thống kê - Báo cáo", Icon = "assignment_turned_in", Navigation = "NavigationPage/ThongKeBaoCaoHomeView" });
            MenuLeftList.Add(new MenuLeftModel
            { ID = null, TenChucNang = "Danh sách bút phê", Icon = "assignment_turned_in", Navigation = "NavigationPage/DanhSachVanBanButPheView" });
            MenuLeftList.Add(new MenuLeftModel
            { ID = null, TenChucNang = "Công việc quan trọng", Icon = "assignment_turned_in", Navigation = "NavigationPage/CongViecTrongDiemView"});
            MenuLeftList.Add(new MenuLeftModel
            { ID = null, TenChucNang = "Duyệt lịch", Icon = "assignment_turned_in", Navigation = "NavigationPage/DanhSachSachDuyetLichView" });
            MenuLeftList.Add(new MenuLeftModel
            { ID = null, TenChucNang = "Lịch cá nhân", Icon = "assignment_turned_in", Navigation = "NavigationPage/DangKyLichCaNhanView" });
            MenuLeftList.Add(new MenuLeftModel
            { ID = null, TenChucNang = "Danh sách chỉ đạo", Icon = "assignment_turned_in", Navigation = "NavigationPage/Menu_DanhSachChiDaoView" });
            // This entry has no Navigation path, because ChonMenuCommand sends "DX" to Logout
            // instead.
            MenuLeftList.Add(new MenuLeftModel
            { ID = "DX", TenChucNang = "Đăng xuất", Icon = "power_settings_new" });

            // Registered with this view model as subscriber. The handler reads from settings again
            // rather than from the message, so another page must update settings before it sends
            // "sendInfoUser".
            MessagingCenter.Subscribe<string>(this, "sendInfoUser", sender =>
            {
                AvatarBase64 = _appSetting.Base64Avatar;
                HoTen = _appSetting.FullName;
            });
        }
        private async  void Logout()
        {            
                    // Logout is async void and is called without await, so this flag is its only
                    // guard against being run twice at the same time.
                    if (IsBusy) return;
                    IsBusy = true;
            IHistorySQLite _iHistory = new HistorySQLite();
            try
            {
                //gán giá trị đăng nhập = false => hiển thị trang đăng nhập thay vì hiển thị trang chủ khi mở ứng dụng lên           
                _appSetting.IsLogin = false;
                App.IsHistory = 0;
                // Deletes all locally stored chat history before anything else happens, so that
                // nothing from this session remains.
                await _iHistory.DeleteAllAsync();
                _connectAPI.RemoveUserOnline(_appSetting.UserID, _appSetting.DonViID, _appSetting.Token_Old);
                DependencyService.Get<ITextToPlatform>().DeleteToken(_connectAPI.senderID);
                // Choosing "Có" keeps the account and opens the remembered-login page. An absolute
                // URI in Prism resets the navigation stack, so the user cannot go back into the
                // app.
                var kq = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig { Message = "Nhớ tài khoản cho lần đăng nhập sau?", OkText = "Có", CancelText = "Không" });
                if (kq)
                {
                    _appSetting.IsRemember = true;
                    await NavigationService.NavigateAsync(new Uri("/LoginWithRememberView", UriKind.Absolute));                
                }
                else
                {
                    // On "Không", the current username's stored account is deleted. If other
                    // stored accounts remain, the remembered-login page is still shown. If none
                    // remain, both flags are cleared and the plain login page opens.
                    var acc = await _ilogin.DeleteItemAsync(_appSetting.UserName);
                    if (acc != null && acc.Count > 0)
                    {
                        _appSetting.IsRemember = true;
                        await NavigationService.NavigateAsync(new Uri("/LoginWithRememberView", UriKind.Absolute));
                        
                    }
                    else
                    {
                        _appSetting.IsRemember = false;
                        _appSetting.IsLogin = false;
                        await NavigationService.NavigateAsync(new Uri("/LoginView", UriKind.Absolute));
                    }
                }
            }
            catch (Exception e)
            {
                // When a debugger is attached, execution pauses here. After that, execution
                // continues to reset IsBusy.
                Debugger.Break();
            }
            
            // Reached after both success and failure, so the menu can be used again.
            IsBusy = false;

        }

    }
}
