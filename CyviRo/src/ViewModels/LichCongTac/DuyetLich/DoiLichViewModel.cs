/*
 * Collects a reason, a new date and time and an optional location to reschedule one schedule. The
 * schedule ID comes from the navigation parameters, and the location choices are loaded in the
 * background from the constructor. On success GoSave sends "reloadDanhSachDuyetLich" so the
 * approval list refreshes, then navigates back.
 */
using Prism.Navigation;
using CyviRo.Models.LichCongTac;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace CyviRo.ViewModels.LichCongTac.DuyetLich
{
    internal class DoiLichViewModel : ViewModelBase
    {
        private string _NoiDungVV;
        public string NoiDungVV
        {
            get => _NoiDungVV;
            set
            {
                SetProperty(ref _NoiDungVV, value);
            }
        }
        private DateTime _NgayGio;

        public DateTime NgayGio
        {
            get => _NgayGio;
            set
            {
                SetProperty(ref _NgayGio, value);
            }
        }
        private TimeSpan _Gio;

        public TimeSpan Gio
        {
            get => _Gio;
            set
            {
                SetProperty(ref _Gio, value);
            }
        }

        /// <summary>
        /// Set only by OnNavigatedTo. It stays null if the "LichCongTacID" parameter is absent, and
        /// GoSave still sends it.
        /// </summary>
        private string _lichCongTacID;
        private ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> _lstDiaDiem;
        public ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> LstDiaDiem
        {
            get => _lstDiaDiem;
            set
            {
                SetProperty(ref _lstDiaDiem, value);
            }
        }
        /// <summary>
        /// The selected location. When nothing is selected, GoSave passes null for both its Ma and
        /// its Ten.
        /// </summary>
        private ThanhPhanThamDu_DiaDiem_Model _lstDiaDiem_item;
        public ThanhPhanThamDu_DiaDiem_Model LstDiaDiem_item
        {
            get => _lstDiaDiem_item;
            set
            {
                SetProperty(ref _lstDiaDiem_item, value);
            }
        }
        public Command GoSave => new Command(async () =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                if (string.IsNullOrEmpty(NoiDungVV))
                {
                    // Returns before ShowLoading, so no overlay needs hiding, and IsBusy is reset
                    // here because the early return skips the reset at the end.
                    App._common.Toast("Vui lòng nhập lý do.", 2000, 1, "style", "background");
                    IsBusy = false;
                    return;
                }

                App._common.ShowLoading("");

                // Combines the date part of NgayGio with the time from Gio. A Gio of 14:30:15
                // gives "14:30" in the sent string, because the format drops the seconds.
                DateTime myDateTime = new DateTime(NgayGio.Year, NgayGio.Month, NgayGio.Day, Gio.Hours, Gio.Minutes, Gio.Seconds);
                var getStatus = await App._connectAPI.DoiLich(_lichCongTacID, myDateTime.ToString("yyyy/MM/dd HH:mm"), NoiDungVV, LstDiaDiem_item?.Ma, LstDiaDiem_item?.Ten);
                // Only a negative status counts as failure here, so zero is treated as success,
                // unlike the list page's "above zero" check.
                if (getStatus < 0)
                {
                    App._common.Toast("Lỗi đường truyền..!.", 2000, 1, "style", "background");
                }
                else
                {
                    // Sent before GoBackAsync, so the list page is already reloading when it
                    // appears again.
                    MessagingCenter.Send("", "reloadDanhSachDuyetLich");
                    await NavigationService.GoBackAsync();
                }
                // If an exception is thrown, this line is skipped and the catch block hides the
                // loading overlay.
                App._common.HideLoading();
            }
            catch (Exception)
            {
                App._common.HideLoading();
                App._common.Toast("Lỗi đường truyền..!.", 2000, 1, "style", "background");
                Debugger.Break();
            }
            IsBusy = false;
        });
        public DoiLichViewModel(INavigationService navigationService)
            : base(navigationService)
        {

            // The picker defaults to today's date and the current time of day.
            NgayGio = DateTime.Now.Date;
            Gio = DateTime.Now.TimeOfDay;

            getDanhSachDiaDiem();
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("LichCongTacID"))
            {
                _lichCongTacID = parameters["LichCongTacID"]?.ToString();
            }

        }
        /// <summary>
        /// Async void called from the constructor, so the view model is usable before the locations
        /// arrive. An empty or failed result leaves LstDiaDiem null.
        /// </summary>
        private async void getDanhSachDiaDiem()
        {
            try
            {
                var getDiaDiem = await App._connectAPI.Get_ListDiaDiem();
                if (getDiaDiem?.Count > 0)
                {
                    LstDiaDiem = new ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>(getDiaDiem);
                }
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }
    }
}
