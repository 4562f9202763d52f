/*
 * Runs the login screen. LoginCommand checks connectivity, OnLoginCommand validates the UserName
 * and Password properties and encodes each with a fixed prefix, and checkLogin sends them to
 * App._connectAPI and picks the next page from the server's answers. On success the user ID, name,
 * unit ID and encoded password are written to the shared IAppSettings for later screens. IsBusy
 * keeps the commands from running twice at once, and the loading overlay that OnLoginCommand shows
 * is hidden again in the branches of validation and of checkLogin.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Prism.Common;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.HttpConnect;
using CyviRo.Interfaces;
using CyviRo.Models.Member;
using System;
using System.Diagnostics;
using Xamarin.Essentials;
using Xamarin.Forms;
using CyviRo.Models.Login;
using Application = Xamarin.Forms.Application;

namespace CyviRo.ViewModels.Member
{
    public class LoginViewModel : ViewModelBase
    {
        private ICommon _common;
        private IAppSettings _appSetting;
        private string _userName;
        private string _password;
        private string _message;
        /// <summary>
        /// Set from IAppSettings.IsRemember in the constructor; this class does not update it when
        /// checkLogin later changes IsRemember.
        /// </summary>
        private bool _isQuayLai;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }
        public bool IsQuayLai
        {
            get { return _isQuayLai; }
            set { SetProperty(ref _isQuayLai, value); }
        }
        public Command GoBackLoginRemember
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // A leading slash makes Prism navigate absolutely, replacing the current page
                    // stack instead of pushing onto it.
                    await NavigationService.NavigateAsync(new Uri("/LoginWithRememberView", UriKind.Relative));
                    IsBusy = false;
                });
            }
        }
        public Command LoginCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (IsBusy) return;
                        IsBusy = true;
                        // Connectivity is checked before OnLoginCommand, so no loading overlay is
                        // shown when offline and IsBusy must be cleared here.
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo", "Vui lòng kiểm tra đường truyền mạng.", "Đóng");
                            IsBusy = false;
                            return;
                        }
                        // OnLoginCommand starts checkLogin without awaiting it, so IsBusy is
                        // cleared once validation and encoding finish, while the server call may
                        // still be running.
                        OnLoginCommand(UserName, Password, false, false);
                        IsBusy = false;
                    }
                    catch (Exception e)
                    {
                        Debugger.Break();
                    }
                });
            }
        }


        public LoginViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService)
        {
            _common = common;
            _appSetting = appSettings;
            this.IsQuayLai = _appSetting.IsRemember;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }
        public async void checkLogin(string encodeUserName, string encodePassword, bool islogin = false)
        {

            try
            {
                // The server receives the prefixed, encoded values built in OnLoginCommand, not
                // the raw input.
                var userInfo = await App._connectAPI.CheckLogin(encodeUserName, encodePassword);
                // A null result or a UserID of 0 both fall through to the wrong-credentials alert
                // below.
                if(userInfo != null)
                {
                    if (userInfo?.UserID != 0)
                    {
                        _appSetting.UserID = userInfo.UserID;
                        // Runs the encoded name back through DecodeFrom64 and strips the
                        // "IXVITEC_" prefix that OnLoginCommand added, so the stored name matches
                        // what the user typed.
                        _appSetting.UserName = _common.DecodeFrom64(encodeUserName).Replace("IXVITEC_", "");
                        _appSetting.DonViID = userInfo.DonViID ?? 0;
                        // The password is kept in the same encoded form that was sent to the
                        // server.
                        _appSetting.Password = encodePassword;
                        _common.HideLoading();
                        NavigationParameters param = new NavigationParameters();
                        param.Add("UserInfo", userInfo);
                        _common.HideLoading();
                        // The result selects the route: 1 opens the activation-code page, 0 opens
                        // the personal-info page as a first login, and any other value goes on to
                        // the password-expiry check.
                        var userSetting = await App._connectAPI.userSetting(userInfo.UserID.ToString(),_appSetting.Token_Old);
                        if (userSetting == 1)
                        {
                            await NavigationService.NavigateAsync(new Uri("/Login_CodeKichHoatView", UriKind.Relative), param);
                            
                            return;
                        }
                        else if (userSetting == 0)
                        {
                            App.loginStart = true;
                            await NavigationService.NavigateAsync(new Uri("/NavigationPage/ThongTinCaNhanView", UriKind.Relative), param);
                            this._common.Alert("Thông báo.", "Tài khoản đăng nhập lần đầu tiên vui lòng nhập lại thông tin.", "ok");
                            return;
                        }
                        // A true result means the password is still valid and the user goes to the
                        // waiting page; otherwise they are sent to the personal-info page with a
                        // warning toast.
                        if (await App._connectAPI.CheckMatKhauConHan(userInfo.UserID.ToString()))
                        {
                            await NavigationService.NavigateAsync(new Uri("/WaitingPageView", UriKind.Relative), param);
                        }
                        else
                        {
                            App.loginStart = true;
                            await NavigationService.NavigateAsync(new Uri("/NavigationPage/ThongTinCaNhanView", UriKind.Relative), param);
                            this._common.Toast("Mật khẩu của bạn đã hết hạn. Vui lòng đổi mật khẩu mới để tiếp tục", 5000, 3, "warning", "");
                        }
                        return;
                    }
                }
                // Reached when credentials are rejected; the alert shows before any cleanup of
                // remembered accounts.
                await Application.Current.MainPage.DisplayAlert("Thông báo", "Tài khoản hoặc mật khẩu không đúng", "Đóng");
                if (islogin)
                {
                    // Removes the remembered entry for the current user name from local SQLite
                    // storage, then IsRemember reflects whether any other remembered accounts
                    // remain.
                    Ilogin _ilogin = new LoginSQLite();
                    await _ilogin.DeleteItemAsync(_appSetting?.UserName);
                    var list = await _ilogin.GetItemsAsync();
                    if (list?.Count > 0)
                    {
                        _appSetting.IsRemember = true;
                    }
                    else
                    {
                        _appSetting.IsRemember = false;
                    }
                    // Navigates to the plain login view only when remembered accounts are left;
                    // with none left, no navigation happens here.
                    if (_appSetting.IsRemember)
                    {
                        await NavigationService.NavigateAsync(new Uri("/LoginView", UriKind.Relative));
                    }
                }
                _common.HideLoading();
            }
            catch (Exception e)
            {
                Debugger.Break();
                await Application.Current.MainPage.DisplayAlert("Thông báo", "Đã có lỗi xảy ra từ máy chủ. Vui lòng thử lại sau.", "Đóng");
                _common.HideLoading();
            }
        }
        public void OnLoginCommand(string uname, string pword, bool islogin, bool isremenber)
        {
            try
            {
                _common.ShowLoading("Đang xử lý");
                var encodePassword = string.Empty;
                // Checks run in order (empty name, empty password, short password), and each
                // failure sets Message, clears IsBusy and hides the overlay before returning, so
                // only the first problem is reported.
                if (string.IsNullOrWhiteSpace(UserName))
                {
                    Message = "Nhập tài khoản.";
                    IsBusy = false;
                    _common.HideLoading();
                    return;
                }
                if (string.IsNullOrWhiteSpace(Password))
                {
                    Message = "Nhập mật khẩu.";
                    IsBusy = false;
                    _common.HideLoading();
                    return;
                }
                // Lengths of 5 or less are rejected; for example "abc12" (5) fails and "abc123"
                // (6) passes.
                if (Password?.Length <= 5)
                {
                    Message = "Mật khẩu phải nhập trên 6 ký tự.";
                    IsBusy = false;
                    _common.HideLoading();
                    return;
                }
                encodePassword = _common.EncodeTo64("IXVITEC_" + Password);
                var encodeUserName = _common.EncodeTo64("IXVITEC_" + UserName);
                // Passes islogin so a failed login can also clear the remembered account.
                checkLogin(encodeUserName, encodePassword, islogin);
            }
            catch (Exception ex)
            {
                _common.HideLoading();
            }
        }
        /// <summary>
        /// Viết thêm hàm cập nhật mã Token vào DB
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="donViID"></param>
        private async void InsertTokenAsync(long userID, long donViID)
        {
            // The token comes from the platform service, with the API's senderID as the argument.
            string token = await DependencyService.Get<ITextToPlatform>().Speak(App._connectAPI.senderID);
            // Token_Old keeps the last non-empty token, which checkLogin passes to userSetting.
            if (!string.IsNullOrEmpty(token))
            {
                _appSetting.Token_Old = token;
            }
            // The token is sent to the server even when empty, because only the settings update
            // above is guarded.
            await App._connectAPI.InsertToken(userID, donViID, token);
        }
    }
}
