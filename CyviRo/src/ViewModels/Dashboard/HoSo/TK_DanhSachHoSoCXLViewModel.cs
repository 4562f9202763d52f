/*
 * Loads, on each new navigation, the open case files that App._connectAPI.DanhSachHoSoCXL returns
 * for the Method and PhongBanID parameters, with the user and type slots left null. The result
 * becomes DanhSach, and IsLoadingInit and IsHaveData give the page its loading and empty states.
 */
using System.Collections.Generic;
using CyviRo.Models.DashBoard.HoSo;
using Prism.Navigation;

namespace CyviRo.ViewModels.Dashboard.HoSo
{
    /// <summary>
    /// The open case files the dashboard asks for: the user's own ("NhacViec") or a department's ("HoSo_So").
    /// </summary>
    public class TK_DanhSachHoSoCXLViewModel : ViewModelBase
    {
        private List<Item_ISO_Model> _danhSach;
        public List<Item_ISO_Model> DanhSach
        {
            get { return _danhSach; }
            set { SetProperty(ref _danhSach, value); }
        }

        public TK_DanhSachHoSoCXLViewModel(INavigationService navigationService) : base(navigationService)
        {
            IsHaveData = true;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only a new navigation loads, so going back to this page keeps the list it already
            // holds.
            if (parameters.GetNavigationMode() != NavigationMode.New)
                return;
            IsLoadingInit = true;
            DanhSach = await App._connectAPI.DanhSachHoSoCXL(parameters["Method"]?.ToString(), parameters["PhongBanID"]?.ToString(), null, null);
            // A null result counts as no data, just like an empty one, because null > 0 is false.
            IsHaveData = DanhSach?.Count > 0;
            IsLoadingInit = false;
        }
    }
}
