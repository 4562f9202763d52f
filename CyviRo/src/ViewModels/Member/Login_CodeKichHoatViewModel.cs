/*
 * Handles account activation by code. On first arrival, the page reads the CheckLoginObj passed as
 * "UserInfo", asks the API to send a confirmation code to the user's phone and email, and sets
 * TitleMessage from the result. GoKichHoat repeats that send on demand. LoginCommand checks
 * connectivity and the entered Code, then hands off to checkLoginbyUserName. An accepted code
 * writes the user's details into the injected app settings, registers a device token, and moves to
 * WaitingPageView with the same Item.
 */
using Plugin.Connectivity;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Interfaces;
using CyviRo.Models.Member;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Member
{
    public class Login_CodeKichHoatViewModel : ViewModelBase
    {
        private string _phone;
        private string _code;
        private string _title;
        private ICommon _common;
        private IAppSettings _appSetting;
        public string Phone { get => _phone; set => SetProperty(ref _phone, value); }
        public string Code { get => _code; set => SetProperty(ref _code, value); }
        public string TitleMessage { get => _title; set => SetProperty(ref _title, value); }
        /// <summary>
        /// Item is set only in OnNavigatedTo from "UserInfo", and both commands read its UserID,
        /// SoDT or Email.
        /// </summary>
        private CheckLoginObj Item { get; set; }
        public Command GoBackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await NavigationService.GoBackAsync();
                });
            }
        }
        public Command GoKichHoat
        {
            get
            {
                return new Command(async () =>
                {
                    // Connectivity is checked before IsBusy, so an offline tap shows the alert
                    // without setting the busy flag.
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await Application.Current.MainPage.DisplayAlert("Thông báo", "Vui lòng kiểm tra đường truyền mạng.", "Đóng");
                        return;
                    }
                    if (IsBusy) return;
                    IsBusy = true;
                    try
                    {
                        _common.ShowLoading("Đang xử lý");
                        // A result above zero counts as sent; any other value shows an error
                        // alert. The finally block hides the loading indicator and clears IsBusy
                        // on every path, exceptions included.
                        if (await App._connectAPI.guiMaXacNhan(Item.UserID, Item.SoDT, Item.Email) > 0)
                        {
                            TitleMessage = "Mã xác thực đã được gửi đến email và số điện thoại. Vui lòng nhập mã xác thực. !";
                            _common.Alert("", "Mã kích hoạt đã được gửi lại cho bạn vui lòng kiểm tra.", "Ok");
                        }
                        else
                        {
                            TitleMessage = "Mã xác thực chưa được gửi đến email và số điện thoại. Vui lòng nhập mã xác thực. !";
                            await Application.Current.MainPage.DisplayAlert("Thông báo", "Có lỗi xảy ra. Vui lòng thử lại.", "Đóng");
                        }
                    }
                    catch (Exception)
                    {
                        Debugger.Break();
                    }
                    finally
                    {
                        _common.HideLoading();
                        IsBusy = false;
                    }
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
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo", "Vui lòng kiểm tra đường truyền mạng.", "Đóng");
                            return;
                        }
                        // Null or empty input is rejected first. The next check refuses codes of
                        // three characters or fewer: for example, "123" stops here and "1234" goes
                        // on to the server.
                        if (string.IsNullOrEmpty(Code))
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo", "Vui lòng nhập mã kích hoạt.", "Đóng");
                            return;
                        }
                        if (Code?.Length <= 3)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo", "Mã kích hoạt bao gồm 6 ký tự.", "Đóng");
                            return;
                        }
                        // Not awaited: the command returns while checkLoginbyUserName runs, and
                        // that method shows and hides its own loading indicator and handles its
                        // own errors.
                        checkLoginbyUserName();
                    }
                    catch (Exception)
                    {
                        _common.HideLoading();
                        Debugger.Break();
                    }
                });
            }
        }
        private async void checkLoginbyUserName()
        {
            try
            {
                _common.ShowLoading("Đang xử lý");
                // A result above zero means the server accepted the code for this UserID.
                // Otherwise the wrong-code alert appears and no setting is changed.
                if (await App._connectAPI.KichHoatCode(Item.UserID, Code) > 0)
                {
                    NavigationParameters param = new NavigationParameters();
                    _appSetting.UserID = Item.UserID;
                    _appSetting.IsLogin = true;
                    _appSetting.UserID = Item.UserID;
                    // DonViID is turned into text and parsed back. A value that fails int.Parse
                    // throws and ends in the catch, which shows the generic error alert.
                    _appSetting.DonViID = int.Parse(Item.DonViID.ToString());
                    _appSetting.FullName = Item.HoTen;
                    _appSetting.PhanQuyen = Item.PhanQuyen;
                    // InsertTokenAsync stores a non-empty token in Token_Old before
                    // updateUserSetting reads it, so this order sends the newly obtained token
                    // when one was returned.
                    await InsertTokenAsync(Item.UserID, long.Parse(Item.DonViID.ToString()) );
                    await App._connectAPI.updateUserSetting(Item.UserID, _appSetting.Token_Old);
                    // The whole Item goes on as "UserInfo" to WaitingPageView, and the loading
                    // indicator is hidden before the navigation starts.
                    param.Add("UserInfo", Item);
                    _common.HideLoading();
                    await NavigationService.NavigateAsync(new Uri("/WaitingPageView", UriKind.Relative), param);
                }
                else
                {
                    _common.HideLoading();
                    await Application.Current.MainPage.DisplayAlert("Thông báo", "Mã kích hoạt không đúng. Vui lòng nhập lại.", "Đóng");
                }
            }
            catch (Exception)
            {
                _common.HideLoading();
                Debugger.Break();
                await Application.Current.MainPage.DisplayAlert("Thông báo", "Có lỗi xảy ra. Vui lòng thử lại.", "Đóng");
            }
        }

        /// <summary>
        /// Gets a token string from the platform ITextToPlatform service by passing senderID to
        /// Speak. It copies that token into Token_Old only when it is non-empty, yet sends it to
        /// InsertToken either way. Exceptions are swallowed here, so activation carries on after a
        /// failed registration.
        /// </summary>
        private async Task InsertTokenAsync(long userID, long donViID)
        {
            try
            {
                string _tokenString = await DependencyService.Get<ITextToPlatform>().Speak(App._connectAPI.senderID);
                if (!string.IsNullOrEmpty(_tokenString))
                {
                    _appSetting.Token_Old = _tokenString;
                }
                await App._connectAPI.InsertToken(userID, donViID, _tokenString);
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }

        public Login_CodeKichHoatViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
            : base(navigationService)
        {
            _common = common;
            _appSetting = appSettings;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Only a New navigation sends a code, so returning to this page does not trigger
                // another send.
                if (NavigationMode.New == parameters.GetNavigationMode())
                {
                    if (parameters.ContainsKey("UserInfo"))
                    {
                        Item = (CheckLoginObj)parameters["UserInfo"];
                        _common.ShowLoading("Đang xử lý");
                        if (await App._connectAPI.guiMaXacNhan(Item.UserID, Item.SoDT, Item.Email) > 0)
                        {
                            TitleMessage = "Mã xác thực đã được gửi đến email và số điện thoại. Vui lòng nhập mã xác thực. !";
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo", "Có lỗi xảy ra. Vui lòng thử lại.", "Đóng");
                            // After a failed send, IsLogin is cleared through App._appSetting and
                            // the user stays on this page.
                            App._appSetting.IsLogin = false;
                        }
                        _common.HideLoading();
                    }
                }
            }
            catch (Exception)
            {
                // Hides any loading indicator shown before the failure, then shows the generic
                // error alert.
                _common.HideLoading();
                Debugger.Break();
                await Application.Current.MainPage.DisplayAlert("Thông báo", "Có lỗi xảy ra. Vui lòng thử lại.", "Đóng");
            }
        }
    }
}
