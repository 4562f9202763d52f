/*
 * Lists work schedule entries grouped by meeting day, and reloads them whenever Prism marks the
 * page active or the user picks another schedule type. ChonLoaiLich maps the chosen type to the
 * key that InitLichCongTac sends to App._connectAPI.LichCongTac. InitLichCongTac parses each
 * entry's date and time, shortens long attendee text, and groups the entries. It also caches the
 * device calendars in calendars. clickThemLichLocal reads that cache to find or create a calendar
 * for the user and add the tapped entry as an event with a reminder, so it relies on a load having
 * reached that fetch first. GoDownLich opens the weekly PDF for the current year and week.
 */
using CyviRo.Models.LichCongTac;
using CyviRo.Models.Setting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Calendars.Abstractions;
using Plugin.Calendars;
using System.Globalization;
using Prism.Navigation;
using Calendar = Plugin.Calendars.Abstractions.Calendar;

namespace CyviRo.ViewModels.LichCongTac
{
    public class LichCongTacViewModel : ViewModelBase, Prism.IActiveAware
    {
        private ObservableCollection<Grouping<string, LichCongLamViecModel>> _listLichCongTac;
        public ObservableCollection<Grouping<string, LichCongLamViecModel>> ListLichCongTac
        {
            get => _listLichCongTac;
            set => SetProperty(ref _listLichCongTac, value);
        }


        /// <summary>
        /// This is the key sent to the API. ChonLoaiLich keeps it in step with LoaiLich, and the
        /// initial pair is "User" and "1".
        /// </summary>
        string _loaiLichStr = "User";
        private string _loaiLich = "1";
        public string LoaiLich
        {
            get => _loaiLich;
            set => SetProperty(ref _loaiLich, value);
        }

        private bool _isActive = false;
        public bool IsActive
        {
            get => _isActive;
            // Prism's IActiveAware support sets this as the tab is shown or left, and the callback
            // handles the change.
            set => SetProperty(ref _isActive, value, RaiseIsActiveChangedAsync);
        }

        /// <summary>
        /// The event is raised first. Data is reloaded only when the page becomes active, so each
        /// return to the tab fetches again.
        /// </summary>
        protected virtual async void RaiseIsActiveChangedAsync()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            if (IsActive)
            {
                IsLoading = true;
                IsHaveData = true;
                await InitLichCongTac();
            }
        }
        public LichCongTacViewModel(Prism.Navigation.INavigationService navigationService) : base(navigationService)
        {

        }

        public Command<string> ChonLoaiLich
        {
            get
            {
                return new Command<string>(async (string loai) =>
                {
                    try
                    {
                        // Tapping the type that is already selected causes no reload.
                        if (loai != LoaiLich)
                        {
                            // "1" maps to "User", "3" maps to "DV", and any other value, such as
                            // "2" or null, maps to "PH".
                            if (loai == "1")
                            {
                                _loaiLichStr = "User";
                            }
                            else if (loai == "3")
                            {
                                _loaiLichStr = "DV";
                            }
                            else
                            {
                                _loaiLichStr = "PH";
                            }
                            LoaiLich = loai;
                            await InitLichCongTac();
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debugger.Break();
                    }

                });
            }
        }
        async Task InitLichCongTac()
        {
            try
            {
                IsLoading = true;
                IsHaveData = true;
                // The list is replaced with an empty one before the fetch, so old entries
                // disappear while the new ones load.
                ListLichCongTac = new ObservableCollection<Grouping<string, LichCongLamViecModel>>();
                var data = await App._connectAPI.LichCongTac(_loaiLichStr);
                if (data != null && data.Count > 0)
                {
                    // Only the first item's LichCongTacID is checked. If it is zero or less,
                    // nothing is grouped and IsHaveData ends false.
                    if (data.FirstOrDefault().LichCongTacID > 0)
                    {
                        // This is the only place calendars is filled. clickThemLichLocal reads it
                        // later.
                        calendars = await CrossCalendars.Current.GetCalendarsAsync();
                        foreach (var item in data)
                        {
                            if (!string.IsNullOrEmpty(item?.NgayHop))
                            {
                                // NgayHop must match "dd/MM/yyyy" exactly. Otherwise ParseExact
                                // throws, and the catch below shows no data.
                                item.ngayhopStr = DateTime.ParseExact(item.NgayHop, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(item?.GioHop))
                            {
                                // The first five characters are read as hours and minutes, so
                                // "08:30:00" becomes 08:30 and is added to the parsed day.
                                item.ngayhopStr = item.ngayhopStr + TimeSpan.Parse(item.GioHop.Substring(0, 5));
                            }

                            // Text longer than 20 characters is cut to its first 20 and followed
                            // by "... "; a 25-character value loses its last 5.
                            if (item.ThanhPhanThamDu?.Length > 20)
                            {
                                item.ThanhPhanThamDuRutGon = item.ThanhPhanThamDu?.Substring(0, 20) + "... ";
                                item.TextXemThem = "xem thêm";
                            }
                            else
                            {
                                item.ThanhPhanThamDuRutGon = item.ThanhPhanThamDu;
                                item.TextXemThem = "";
                            }
                        }
                        // Ordering by the full date and time before grouping keeps the groups
                        // chronological, since LINQ groups appear in order of their first element.
                        // Inside a group, entries are ordered by the GioHop string.
                        var abc = from u in data
                                  orderby u.ngayhopStr
                                  group u by u.NgayHop into gr
                                  select new Grouping<string, LichCongLamViecModel>(gr.Key, gr.OrderBy(x => x.GioHop));

                        ListLichCongTac = new ObservableCollection<Grouping<string, LichCongLamViecModel>>(abc);
                    }
                }

                if (ListLichCongTac == null || ListLichCongTac.Count == 0)
                {
                    IsHaveData = false;
                }
                IsLoading = false;
            }
            catch (Exception ex)
            {
                // Any failure, whether network, parsing or calendar access, leaves the list empty
                // and hides the loading state.
                Console.WriteLine(ex);
                IsHaveData = false;
                IsLoading = false;
            }
        }

        public Command GoAddLichCongTac
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("Title", "Thêm mới lịch công tác");
                    await NavigationService.NavigateAsync(new Uri("/ThemSua_LichView", UriKind.Relative), parameters);

                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// The property is typed Command but returns a Command&lt;LichCongLamViecModel&gt;, whose
        /// parameter is the tapped entry.
        /// </summary>
        public Command clickThemLichLocal
        {
            get
            {
                return new Command<LichCongLamViecModel>(async (LichCongLamViecModel obj) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // The calendar name is a fixed prefix plus the user ID, so each user gets one
                    // calendar. A newly created calendar is added to the cache so later taps find
                    // it.
                    var checkca = calendars.Where(ca => ca.Name == "Dashboard_TALLERIA_LichTrinh" + App._appSetting.UserID.ToString()).FirstOrDefault();

                    if (checkca == null)
                    {
                        var _calendar = new Calendar();
                        _calendar.Name = "Dashboard_TALLERIA_LichTrinh" + App._appSetting.UserID.ToString(); ;
                        await CrossCalendars.Current.AddOrUpdateCalendarAsync(_calendar);
                        calendars.Add(_calendar);
                        checkca = _calendar;
                    }

                    // Events are fetched from today's midnight through the last tick of the 30th
                    // day ahead. They are used only for the duplicate check below.
                    var eee = await CrossCalendars.Current.GetEventsAsync(checkca, DateTime.Now.Date, DateTime.Now.Date.AddDays(30).AddTicks(-1));
                    // Entries whose start time has already passed are refused with a toast.
                    if (obj.ngayhopStr >= DateTime.Now)
                    {
                        if (eee != null && eee.Count > 0)
                        {
                            foreach (var item in eee)
                            {
                                // An entry counts as already added when an event has its room name
                                // and its start.
                                if (item.Name == obj.TenPhongHop && item.Start == obj.ngayhopStr)
                                {
                                    App._common.Toast("Đã được thêm vào lịch", 2000, 1);
                                    IsBusy = false;
                                    return;
                                }
                            }
                        }
                        await insertCalender_local(obj, checkca, eee);
                    }
                    else
                    {
                        App._common.Toast("Lịch đã quá giờ nhắc nhở", 2000, 1);
                    }
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// The caller waits for it, so IsBusy is cleared after the insert ends; failures only show
        /// a toast.
        /// </summary>
        public async Task insertCalender_local(LichCongLamViecModel item, Calendar _calendar, IList<CalendarEvent> eee)
        {
            try
            {
                var evt = new CalendarEvent();

                var reminder = new CalendarEventReminder
                {
                    TimeBefore = TimeSpan.FromDays(1),
                    Method = CalendarReminderMethod.Alert
                };

                // Start and End are equal, so the event has no length. The reminder alerts one day
                // before it.
                evt.Start = item.ngayhopStr;
                evt.End = item.ngayhopStr;
                evt.Description = item.NoiDungCongViec;
                evt.Name = item.TenPhongHop;
                evt.Reminders = new List<CalendarEventReminder>();
                evt.Reminders.Add(reminder);

                await CrossCalendars.Current.AddOrUpdateEventAsync(_calendar, evt);
                App._common.Toast("Thêm vào lịch thành công", 2000, 1);
            }
            catch (Exception ex)
            {
                App._common.Toast("Thêm vào lịch không thành công", 2000, 1, "", "background");
                System.Diagnostics.Debugger.Break();
            }

        }

        public Command GoDownLich
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    DateTimeFormatInfo dfi = DateTimeFormatInfo.CurrentInfo;
                    // The week number follows the current culture's week rule and first day of
                    // week, so devices with different cultures can build different file names for
                    // the same day.
                    string szWeekNumber = dfi.Calendar.GetWeekOfYear(DateTime.Now, dfi.CalendarWeekRule, dfi.FirstDayOfWeek).ToString();

                    var nameFile = "LichCongTacTuan_" + DateTime.Now.Year.ToString() + "_" + szWeekNumber + ".pdf";
                    // The file name, for example "LichCongTacTuan_" plus the year, "_12" and
                    // ".pdf", is appended to the "/uploads/LCT/" folder under Url_Web.
                    string urlFile = App._connectAPI.Url_Web + "/uploads/LCT/" + nameFile;
                    App._common.OpenFileDocument(urlFile, "lichquan11", true);
                    IsBusy = false;
                });
            }
        }
        public event EventHandler IsActiveChanged;

        /// <summary>
        /// This stays null until InitLichCongTac reaches its calendar fetch.
        /// </summary>
        IList<Calendar> calendars;
    }
}
