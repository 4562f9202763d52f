/*
 * Finishes a login: it copies the returned user details into app settings, registers a token with
 * the server, saves the login record locally, then opens the main tabbed page. Progress is raised
 * from "0" to "20" after the settings are written and to "100" before navigating. The token step
 * must finish before the login record is built, because that record reads Token_Old.
 */
using System;
using System.Diagnostics;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using CyviRo.Commons.Settings;
using CyviRo.HttpConnect;
using CyviRo.Models.Login;
using Xamarin.Forms;
using CyviRo.Models.Member;
using System.Threading.Tasks;
using CyviRo.Commons;
using Xamarin.Essentials;
using CyviRo.Interfaces;

namespace CyviRo.ViewModels.Dashboard
{
    public class WaitingPageViewModel : ViewModelBase
    {
        /// <summary>
        /// A ConnectServices created for this page only; the senderID is read from the shared
        /// App._connectAPI.
        /// </summary>
        ConnectServices _connectAPI;
        ICommon _common;
        Ilogin _sqllogin;
        IAppSettings _appSetting;
        private string _progress = "0";
        public string Progress { get => _progress; set => SetProperty(ref _progress, value); }
        public WaitingPageViewModel(INavigationService navigationService, Ilogin ilogin, ICommon common, IAppSettings appSettings) : base(navigationService)
        {
            _common = common;
            _appSetting = appSettings;
            _sqllogin = ilogin;
            _connectAPI = new ConnectServices();
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    if (parameters.ContainsKey("UserInfo"))
                    {
                        // A value of the wrong type fails the cast, and the empty catch below
                        // drops it.
                        AfterLogin((CheckLoginObj)parameters["UserInfo"]);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private async void AfterLogin(CheckLoginObj userInfo)
        {
            try
            {
                Progress = "0";
                _appSetting.UserID = userInfo.UserID;
                // A null unit ID is stored as 0, and the same 0 is sent with the token.
                _appSetting.DonViID = userInfo.DonViID ?? 0;
                _appSetting.FullName = userInfo.HoTen;
                _appSetting.IsLogin = true;
                _appSetting.PhanQuyen = userInfo.PhanQuyen;
                _appSetting.PhongBanID = userInfo.PhongBanID.ToString();
                _appSetting.Base64Avatar = userInfo.Avatar;
                Progress = "20";
                await InsertTokenAsync(userInfo.UserID, userInfo.DonViID ?? 0);
                // Username and password come from app settings, not from userInfo.
                var loginInfo = new LoginObject
                {
                    FullName = userInfo.HoTen,
                    UseName = _appSetting.UserName,
                    PassWord = _appSetting.Password,
                    AvataBase64 = userInfo.Avatar,
                    Token = _appSetting.Token_Old
                };

                await _sqllogin.SaveItemAsync(loginInfo);
                Progress = "100";
                // The absolute URI replaces the whole navigation stack, so back does not return
                // here.
                await NavigationService.NavigateAsync("/MasterDetailPage_MainView/NavigationPage/MainTabbedPageView");
            }
            catch (Exception)
            {
                // On failure the page stays, with Progress at its last value.
                Debugger.Break();
            }

        }
        async Task InsertTokenAsync(long userID, long donViID)
        {
            try
            {
                string Token = await DependencyService.Get<ITextToPlatform>().Speak(App._connectAPI.senderID);
                // An empty token leaves the previous Token_Old in place but is still sent to
                // InsertToken below.
                if (!string.IsNullOrEmpty(Token))
                {
                   
                    _appSetting.Token_Old = Token;
                }
                await _connectAPI.InsertToken(userID, donViID, Token);
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }
    }
}
