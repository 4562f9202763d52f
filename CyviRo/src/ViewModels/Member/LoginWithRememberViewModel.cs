/*
 * Lists saved login entries from the Ilogin store and lets the user sign in by tapping one, or go
 * to the plain login page instead. On the first arrival at the page, the entries are loaded into
 * DanhSachUser. Tapping an entry builds a fresh LoginViewModel to run the login check. Both
 * commands use the base IsBusy flag to ignore taps while one is still running.
 */
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Models.Login;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Member
{
    public class LoginWithRememberViewModel : ViewModelBase
    {
        private List<LoginObject> _danhSachUser;
        private LoginViewModel loginVM;
        private Ilogin _sqlLogin;
        private INavigationService Naviga;
        public List<LoginObject> DanhSachUser { get => _danhSachUser; set => SetProperty(ref _danhSachUser, value); }
        public Command ItemTappedCommand
        {
            get
            {
                // The tapped LoginObject comes in as the command parameter. The user name gets a
                // fixed prefix and goes through EncodeTo64, while the stored password is passed
                // unchanged.
                return new Command<LoginObject>((item) =>
                {
                    try
                    {
                        if (IsBusy) return;
                        IsBusy = true;
                        ICommon _common = new Common();
                        IAppSettings _appSetting = new AppSettings();
                        loginVM = new LoginViewModel(Naviga, _common, _appSetting);
                        string userEn = _common.EncodeTo64("IXVITEC_" + item.UseName);
                        _common.ShowLoading("");
                        loginVM.checkLogin(userEn, item.PassWord, false);
                        _common.HideLoading();
                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        Debugger.Break();
                    }
                });
            }
        }
        public Command AnotherCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (IsBusy) return;
                        IsBusy = true;
                        // IsBusy stays set while the navigation is awaited, so repeated taps
                        // cannot queue several navigations.
                        await NavigationService.NavigateAsync(new Uri("/LoginView", UriKind.Relative));
                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        Debugger.Break();
                    }
                });
            }
        }

        public LoginWithRememberViewModel(INavigationService navigationService, Ilogin ilogin)
            : base(navigationService)
        {
            _sqlLogin = ilogin;
            Naviga = navigationService;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The list loads only on a New navigation, so going back to this page keeps the list
            // already shown.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                GetDSUser();
            }
        }
        /// <summary>
        /// async void: this load runs fire-and-forget, and DanhSachUser is filled through
        /// SetProperty once GetItemsAsync completes.
        /// </summary>
        private async void GetDSUser()
        {
            DanhSachUser = await _sqlLogin.GetItemsAsync();
        }
    }
}
