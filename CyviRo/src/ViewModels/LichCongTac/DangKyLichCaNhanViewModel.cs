/*
 * View model for registering a personal schedule entry. It holds the content text and a start and
 * end, each kept as a date part plus a time-of-day part; by default both run from the current time
 * today to the same time tomorrow. Optional "dateStart" and "dateEnd" navigation parameters
 * replace the two date parts. GoSave checks the content, adds each date and time, and sends them
 * with the text to App._connectAPI.DangKyLichCaNhan. A result of zero or more returns to the main
 * tabbed page. Every command checks and sets IsBusy so a second tap while one runs does nothing.
 */
using System;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;

namespace CyviRo.ViewModels.LichCongTac
{
    internal class DangKyLichCaNhanViewModel : ViewModelBase
    {
        private SelectionRange _SelectedRange;
        private string _NoiDungVV;
        private DateTime _NgayGio;
        private TimeSpan _Gio;
        private DateTime _NgayGio_end;
        private TimeSpan _Gio_end;

        public SelectionRange SelectedRange
        {
            get => _SelectedRange;
            set => SetProperty(ref _SelectedRange, value);
        }

        public string NoiDungVV
        {
            get => _NoiDungVV;
            set => SetProperty(ref _NoiDungVV, value);
        }

        public DateTime NgayGio
        {
            get => _NgayGio;
            set => SetProperty(ref _NgayGio, value);
        }

        public TimeSpan Gio
        {
            get => _Gio;
            set => SetProperty(ref _Gio, value);
        }

        public DateTime NgayGio_end
        {
            get => _NgayGio_end;
            set => SetProperty(ref _NgayGio_end, value);
        }

        public TimeSpan Gio_end
        {
            get => _Gio_end;
            set => SetProperty(ref _Gio_end, value);
        }

        public DangKyLichCaNhanViewModel(Prism.Navigation.INavigationService navigationService) : base(navigationService)
        {
            // Both times start as the current time of day and the end date is one day later, so
            // the default range spans 24 hours; at 09:15 on day D it runs from D 09:15 to D+1
            // 09:15.
            Gio = DateTime.Now.TimeOfDay;
            NgayGio = DateTime.Now.Date;
            Gio_end = DateTime.Now.TimeOfDay;
            NgayGio_end = DateTime.Now.AddDays(1).Date;
            SelectedRange = new SelectionRange();
        }

        public override void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("dateStart"))
            {
                // DateTime.Parse uses the current culture, and text it cannot read throws out of
                // OnNavigatedTo. If the parsed value carries a time, GoSave adds Gio on top of it.
                NgayGio = DateTime.Parse(parameters["dateStart"].ToString());
            }

            if (parameters.ContainsKey("dateEnd"))
            {
                NgayGio_end = DateTime.Parse(parameters["dateEnd"].ToString());
            }

        }
        public Command GoPageCalendarView
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    await NavigationService.NavigateAsync("CalendarMutiDateView", null, true, true);
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Only the two dates are reset; Gio, Gio_end and NoiDungVV keep their values.
        /// </summary>
        public Command GoDeleteDataSearch
        {
            get
            {
                return new Command(async () =>
                {

                    if (IsBusy) return;
                    IsBusy = true;
                    try
                    {
                        // Like the constructor, these keep only the date, so adding Gio
                        // afterwards gives the chosen hour.
                        NgayGio = DateTime.Now.Date;
                        NgayGio_end = DateTime.Now.AddDays(1).Date;

                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                    IsBusy = false;

                });
            }
        }
        public Command GoSave
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    try
                    {
                        if (string.IsNullOrEmpty(NoiDungVV))
                        {
                            App._common.Toast("Vui lòng nhập nội dung.", 2000, 1, "style", "background");
                            // IsBusy is cleared here because the return skips the reset at the end
                            // of the command.
                            IsBusy = false;
                            return;
                        }
                        App._common.ShowLoading("");
                        // In a custom format "/" and ":" become the current culture's separators.
                        // For 14:30 on month 3, day 5, the text is "14:30 03/05/" followed by the
                        // year.
                        var ssss = await App._connectAPI.DangKyLichCaNhan((NgayGio + Gio).ToString("HH:mm MM/dd/yyyy"), (NgayGio_end + Gio_end).ToString("HH:mm MM/dd/yyyy"), NoiDungVV);
                        // Only a negative result counts as failure; zero and above are treated as
                        // success.
                        if (ssss < 0)
                        {
                            App._common.Toast("Lỗi đường truyền..!.", 2000, 1, "style", "background");
                        }
                        else
                        {
                            // The absolute path resets the navigation stack to the main tabbed
                            // page before "SetHome" is sent with an empty-string sender.
                            await NavigationService.NavigateAsync("/MasterDetailPage_MainView/NavigationPage/MainTabbedPageView");
                            MessagingCenter.Send<string>("", "SetHome");
                            App._common.Toast("Đăng ký thành công..!.", 2000, 1, "style", "background");
                        }
                        App._common.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        // The loading overlay is hidden on both the normal and the exception path.
                        App._common.HideLoading();
                        App._common.Toast("Lỗi đường truyền..!.", 2000, 1, "style", "background");
                        System.Diagnostics.Debugger.Break();
                    }
                    IsBusy = false;
                });
            }
        }
    }
}
