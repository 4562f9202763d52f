/*
 * Loads, on each new navigation, the open case files that App._connectAPI.DanhSachHoSoCXL returns
 * for the phongBanID, user_PortalID and type parameters. The result becomes DanhSach, with the
 * loading and has-data flags the page binds.
 */
using System.Collections.Generic;
using CyviRo.Models.DashBoard.HoSo;
using Prism.Navigation;

namespace CyviRo.ViewModels.Dashboard.HoSo
{
    /// <summary>
    /// The open case files of a user ("ND" + state) or of that user's department ("PB" + state).
    /// </summary>
    public class ThongKeHoSoListTheoPhongBanViewModel : ViewModelBase
    {
        private List<Item_ISO_Model> _danhSach;
        public List<Item_ISO_Model> DanhSach
        {
            get { return _danhSach; }
            set { SetProperty(ref _danhSach, value); }
        }

        public ThongKeHoSoListTheoPhongBanViewModel(INavigationService navigationService) : base(navigationService)
        {
            IsHaveData = true;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() != NavigationMode.New)
                return;
            IsLoadingInit = true;
            // This is the same call as the department list's, but here the method slot stays null
            // and the user and type slots carry values.
            DanhSach = await App._connectAPI.DanhSachHoSoCXL(null, parameters["phongBanID"]?.ToString(), parameters["user_PortalID"]?.ToString(), parameters["type"]?.ToString());
            // A null result and an empty list both leave IsHaveData false.
            IsHaveData = DanhSach?.Count > 0;
            IsLoadingInit = false;
        }
    }
}
