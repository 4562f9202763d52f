/*
 * Backs a page that holds a date range in TuNgay and DenNgay and hands it back to the page that
 * opened it. GoSelectedRange returns both values as the navigation parameters "dateStart" and
 * "dateEnd", while GoBack closes with no parameters. Both commands share IsBusy, so a second tap
 * while navigation is running is ignored.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Modal
{
    class CalendarMutiDateViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts at DateTime.MinValue rather than null, so a caller receives MinValue for any end
        /// of the range that was never set.
        /// </summary>
        private DateTime? _tuNgay = DateTime.MinValue;
        public DateTime? TuNgay
        {
            get { return _tuNgay; }
            set { SetProperty(ref _tuNgay, value); }
        }
        private DateTime? _denNgay = DateTime.MinValue;
        public DateTime? DenNgay
        {
            get { return _denNgay; }
            set { SetProperty(ref _denNgay, value); }
        }
        public Command GoBack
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
                    await NavigationService.GoBackAsync();
                    IsBusy = false;
                });
            }
        }
        public Command GoSelectedRange
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    // IsBusy stays set until GoBackAsync completes, which is what makes the guard
                    // above drop repeated taps.
                    IsBusy = true;
                    var navigationParam = new NavigationParameters();
                    navigationParam.Add("dateStart", TuNgay);
                    navigationParam.Add("dateEnd", DenNgay);
                    await NavigationService.GoBackAsync(navigationParam);
                    IsBusy = false;
                });
            }
        }
        public CalendarMutiDateViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }
}
