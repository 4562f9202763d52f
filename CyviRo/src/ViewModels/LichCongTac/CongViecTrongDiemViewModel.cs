/*
 * Loads a list of CongViecTrongDiem items from the API each time the page is navigated to, and
 * offers commands to delete an item or open Modal_ThemNhacViecView to add or edit one. A delete
 * removes the item on the server and removes the matching event from a device calendar, then
 * reloads the list. All three commands share the IsBusy flag, so only one can run at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using Plugin.Calendars;
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Models.LichCongTac;
using Xamarin.Forms;

namespace CyviRo.ViewModels.LichCongTac
{
    class CongViecTrongDiemViewModel : ViewModelBase
    {
        public CongViecTrongDiemViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        /// <summary>
        /// Replaced with a new collection on every load rather than cleared, so the view must be
        /// bound to the property.
        /// </summary>
        ObservableCollection<CongViecTrongDiem> _danhSachCongViec;

        public ObservableCollection<CongViecTrongDiem> DanhSachCongViec
        {
            get => _danhSachCongViec;
            set { SetProperty(ref _danhSachCongViec, value); }
        }

        string _thoigian;

        /// <summary>
        /// When set, it is reformatted to "yyyy/MM/dd HH:mm:ss" before being sent as the API
        /// filter; an empty value is passed through as is.
        /// </summary>
        public string NgayNhacNho
        {
            get => _thoigian;
            set { SetProperty(ref _thoigian, value); }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            InitData();
        }
        /// <summary>
        /// Runs without being awaited by its callers, so its errors are handled here: any
        /// exception, including a FormatException from DateTime.Parse on an unparsable NgayNhacNho,
        /// clears IsLoadingInit and leaves IsHaveData true.
        /// </summary>
        private async void InitData()
        {
            try
            {
                DanhSachCongViec = new ObservableCollection<CongViecTrongDiem>();

                if (!string.IsNullOrEmpty(NgayNhacNho))
                {
                    NgayNhacNho = DateTime.Parse(NgayNhacNho).ToString("yyyy/MM/dd HH:mm:ss");
                }
                IsLoadingInit = true;
                // Set true before the fetch so the empty state is not shown while loading; the
                // result decides its final value below.
                IsHaveData = true;

                var _dataObj = await App._connectAPI.Menu_GetListNhacNho_TrongDiem(NgayNhacNho);
                if (_dataObj != null)
                {
                    foreach (var item in _dataObj)
                    {
                        DanhSachCongViec.Add(item);
                    }
                }
                // A null result gives a null comparison, which is false, so IsPhanTrang is false.
                // For example, 10 items sets it true and 9 sets it false.
                IsPhanTrang = _dataObj?.Count >= 10 ? true : false;
                IsHaveData = _dataObj?.Count > 0 ? true : false;
                IsLoadingInit = false;
            }
            catch (Exception)
            {
                IsLoadingInit = false;
                Debugger.Break();
            }
        }
        /// <summary>
        /// The getter builds a new Command on every read.
        /// </summary>
        public Command GoDelete
        {
            get
            {
                return new Command<CongViecTrongDiem>(async (obj) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        // Stays true when no matching calendar event is found, so the calendar
                        // side counts as successful.
                        bool isRec = true;
                        var comf = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                        {
                            Message = "Xác nhận xóa ?",
                            OkText = "Có",
                            CancelText = "Không"
                        });
                        if (comf)
                        {
                            App._common.ShowLoading("");
                            var status = await App._connectAPI.XoaCongViecQuanTrong(obj.ID.ToString());

                            // Finds the calendar by the name "Dashboard_Q11_" plus the current
                            // UserID. If there is no such calendar, FirstOrDefault yields null.
                            var _calendarReal = (await CrossCalendars.Current.GetCalendarsAsync()).Where(ca => ca.Name == "Dashboard_Q11_" + App._appSetting.UserID.ToString()).FirstOrDefault();

                            // The range runs from today at midnight to the last tick of the day
                            // 365 days later, because AddTicks(-1) stops just before the following
                            // midnight.
                            IList<Plugin.Calendars.Abstractions.CalendarEvent> events = await CrossCalendars.Current.GetEventsAsync(_calendarReal, DateTime.Now.Date, DateTime.Now.Date.AddDays(365).AddTicks(-1));

                            if (events != null && events.Count > 0)
                            {
                                // An event is linked to an item by storing the item ID as text in
                                // the event's Location.
                                var currEvent = events.Where(x => x.Location == obj.ID.ToString()).FirstOrDefault();
                                if (currEvent != null)
                                    isRec = await App._dependency.RecurringEvents()?.DeleteEvent(currEvent);
                                // Blocks the calling thread for 1.5 seconds whenever any event
                                // exists in the range, whether or not one matched.
                                Thread.Sleep(1500);
                            }

                            // Success needs both the server delete (status not -1) and the
                            // calendar delete. With no matching event in range isRec stays true, so
                            // only the server result decides.
                            if (status != -1 && isRec)
                            {
                                // Not awaited, so the success toast shows while the list is still
                                // reloading.
                                this.InitData();
                                App._common.Toast("Xóa thành công.", 2000, 3, "", "");
                            }
                            else
                            {
                                App._common.Toast("Xóa không thành công.", 2000, 3, "style", "background");
                            }

                            App._common.HideLoading();
                        }
                    }
                    catch (Exception)
                    {
                        App._common.Toast("Xóa không thành công.", 2000, 3, "style", "background");
                        App._common.HideLoading();
                        Debugger.Break();
                    }

                    // Reached after success, cancel, or an exception, so the busy guard is always
                    // released.
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Opens the modal in add mode; IsBusy stays set until the navigation completes.
        /// </summary>
        public Command ThemNhacViecCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    var nav = new NavigationParameters();
                    nav.Add("KeyThemNhacViec", true);

                    await NavigationService.NavigateAsync(new Uri("/Modal_ThemNhacViecView", UriKind.Relative), nav);
                    IsBusy = false;
                });
            }
        }
        public Command GoEdit
        {
            get
            {
                // Uses the same modal as add mode but also passes the tapped item and the "Edit"
                // marker.
                return new Command<CongViecTrongDiem>(async (CongViecTrongDiem obj) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    var nav = new NavigationParameters();
                    nav.Add("EventObj", obj);
                    nav.Add("EditEvent", "Edit");
                    nav.Add("KeyThemNhacViec", true);

                    await NavigationService.NavigateAsync(new Uri("/Modal_ThemNhacViecView", UriKind.Relative), nav);
                    IsBusy = false;
                });
            }
        }
    }
}
