/*
 * Backs a form that creates or edits a reminder kept as an event in a device calendar named after
 * the current user, and that can also write it through App._connectAPI. The constructor fills the
 * lead-time and recurrence picker lists and subscribes to MessagingCenter picks for both.
 * OnNavigatedTo then chooses create mode or edit mode, loading an existing event into the bound
 * date, time and text properties. ThemCommand reads those properties back into the shared _event
 * and _reminders, saves through CrossCalendars, applies any recurrence through the platform
 * dependency and closes the page. Destroy drops the two subscriptions taken in the constructor.
 */
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Models.DashBoard.NhacViec;
using CyviRo.Models.LichCongTac;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Modal
{
    public class Modal_ThemNhacViecViewModel : ViewModelBase
    {
        #region Properties
        /// <summary>
        /// Set only when the navigation parameters contain KeyThemNhacViec. When true, saving also
        /// inserts or updates a record through App._connectAPI.
        /// </summary>
        private bool _keyNhacViec;

        /// <summary>
        /// Holds the date with no time part; the time of day lives in GioBatDau, and the two are
        /// added together when saving.
        /// </summary>
        private DateTime _ngayBatDau = DateTime.Now.Date;
        public DateTime NgayBatDau
        {
            get { return _ngayBatDau; }
            set { SetProperty(ref _ngayBatDau, value); }
        }

        /// <summary>
        /// Initialised through the field, so the setter's end-time rule does not run here and
        /// GioKetThuc stays zero until GioBatDau is assigned.
        /// </summary>
        private TimeSpan _gioBatDau = DateTime.Now.TimeOfDay;
        public TimeSpan GioBatDau
        {
            get { return _gioBatDau; }
            // Setting the start time always moves the end time to one hour later, e.g. 09:30 gives
            // 10:30. TimeSpan addition does not wrap, so 23:30 gives 1.00:30, which lands on the
            // next day once it is added to a date.
            set { SetProperty(ref _gioBatDau, value); GioKetThuc = value + TimeSpan.FromMinutes(60); }
        }
        private DateTime _ngayKetThuc;
        public DateTime NgayKetThuc
        {
            get { return _ngayKetThuc; }
            set
            {
                // Outside edit mode, IsEnableHN turns on only when the end date is strictly after
                // the start date, so an end on the same day gives false. During edit loading
                // _isUpdate is still false when this setter runs, so the check runs there too.
                SetProperty(ref _ngayKetThuc, value);
                if (!_isUpdate)
                {
                    DateTime date1 = NgayBatDau;
                    DateTime date2 = _ngayKetThuc;
                    IsEnableHN = (date2 > date1);
                }
            }
        }
        private TimeSpan _gioKetThuc;

        public TimeSpan GioKetThuc
        {
            get { return _gioKetThuc; }
            set { SetProperty(ref _gioKetThuc, value); }
        }

        private bool _isEnableHN;
        public bool IsEnableHN
        {
            get { return _isEnableHN; }
            set { SetProperty(ref _isEnableHN, value); }
        }

        private string _noiDungNV;
        public string NoiDungNV
        {
            get { return _noiDungNV; }
            set { SetProperty(ref _noiDungNV, value); }
        }
        private string _tieuDeNV;
        public string TieuDeNV
        {
            get { return _tieuDeNV; }
            set { SetProperty(ref _tieuDeNV, value); }
        }

        private string _buttomText;
        public string ButtomText
        {
            get { return _buttomText; }
            set { SetProperty(ref _buttomText, value); }
        }

        private ObservableCollection<PikerRecurring> _sourceRecurring;
        public ObservableCollection<PikerRecurring> SourceRecurring
        {
            get { return _sourceRecurring; }
            set { SetProperty(ref _sourceRecurring, value); }
        }

        private PikerRecurring _itemRecurring;
        public PikerRecurring ItemRecurring
        {
            get { return _itemRecurring; }
            set { SetProperty(ref _itemRecurring, value); }
        }
        private ObservableCollection<PikerReminder> _sourcePiker;
        public ObservableCollection<PikerReminder> SourcePiker
        {
            get { return _sourcePiker; }
            set { SetProperty(ref _sourcePiker, value); }
        }

        private PikerReminder _itemPiker;
        public PikerReminder ItemPiker
        {
            get { return _itemPiker; }
            set { SetProperty(ref _itemPiker, value); }
        }
        /// <summary>
        /// Created in the constructor and filled in by ThemCommand. In edit mode OnNavigatedTo
        /// replaces _event and _reminders with the loaded event and a fresh reminder.
        /// </summary>
        private Calendar _calendar;
        private CalendarEvent _event;
        private CalendarEventReminder _reminders;
        private TimeSpan _thoigianthongbao;

        /// <summary>
        /// Copied into the reminder's TimeBefore on save. It is zero until the ThoiGianNhacNho
        /// message or a loaded event sets it.
        /// </summary>
        public TimeSpan ThoiGianThongBao
        {
            get { return _thoigianthongbao; }
            set { SetProperty(ref _thoigianthongbao, value); }
        }
        /// <summary>
        /// _isUpdate switches ThemCommand to the edit branch. _loailaplai is filled only by the
        /// Recurring message, and while it is null or empty no recurrence is applied.
        /// </summary>
        private bool _isUpdate;
        private string _loailaplai;
        private CongViecTrongDiem _congViecTrongDiem;
        #endregion
        #region Command
        public Command ThemCommand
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
                    // A new Common instance, separate from App._common, drives the loading
                    // indicator and alerts for this save.
                    ICommon _common = new Common();
                    try
                    {
                        //save local 
                        if (NgayKetThuc < NgayBatDau)
                        {
                            // Only the two date properties are compared here, not GioBatDau or
                            // GioKetThuc.
                            await Application.Current.MainPage.DisplayAlert("", "Ngày/giờ kết thúc không được nhỏ hơn ngày/giờ bắt đầu", "Đóng");
                            // Every early exit clears IsBusy itself, because the command has no
                            // finally block.
                            IsBusy = false;
                            return;
                        }
                        _common.ShowLoading("Đang tải dữ liệu");
                        // On iOS the end is the start date plus the end time, so the end date is
                        // not used there. Elsewhere the end date is used. For a start on day D at
                        // 09:00 and an end on day D+2 at 10:00, iOS ends at D 10:00 and other
                        // platforms at D+2 10:00.
                        _event.Start = NgayBatDau + GioBatDau;
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            _event.End = NgayBatDau + GioKetThuc;
                        }
                        else
                        {
                            _event.End = NgayKetThuc + GioKetThuc;
                        }
                        _event.Description = NoiDungNV;
                        _event.Name = TieuDeNV;
                        _reminders.TimeBefore = ThoiGianThongBao;
                        _reminders.Method = CalendarReminderMethod.Alert;
                        // The same name pattern is used in OnNavigatedTo to find this calendar
                        // when editing.
                        _calendar.Name = $"Dashboard_Q11_{App._appSetting.UserID}";
                        // The title check runs after the loading indicator is shown, so it hides
                        // the indicator before alerting.
                        if (string.IsNullOrEmpty(_event.Name))
                        {
                            _common.HideLoading();
                            _common.Alert("Thông báo", "Chưa nhập tiêu đề nhắc việc", "đóng");
                            IsBusy = false;
                            return;
                        }

                        var listCalendar = await CrossCalendars.Current.GetCalendarsAsync();
                        // Finds the per-user calendar by exact name; checkca is null when none
                        // exists yet.
                        var checkca = (listCalendar.Where(ca => ca.Name == _calendar.Name))?.FirstOrDefault();

                        if (_isUpdate)
                        {
                            if (_keyNhacViec
                            )
                            {
                                // Both moments are sent as "yyyy/MM/dd HH:mm:ss" strings, and the
                                // end always uses NgayKetThuc whatever the platform branch chose
                                // for _event.End.
                                await App._connectAPI.CongViecTrongDiemUpd(_congViecTrongDiem.ID.ToString(),
                                        TieuDeNV, NoiDungNV, null, (NgayBatDau + GioBatDau).ToString("yyyy/MM/dd HH:mm:ss"), (NgayKetThuc + GioKetThuc).ToString("yyyy/MM/dd HH:mm:ss"));
                            }
                            // The event's first reminder is replaced by _reminders, which carries
                            // the lead time chosen on this form.
                            _event.Reminders.Remove(_event.Reminders[0]);
                            _event.Reminders.Add(_reminders);

                            // The existing event is deleted first and added again only if the
                            // delete reports success. Thread.Sleep pauses the calling thread for
                            // 1.5 seconds between the two steps.
                            var resultDel = await App._dependency.RecurringEvents()?.DeleteEvent(_event);
                            Thread.Sleep(1500);
                            if (resultDel)
                            {
                                
                                await CrossCalendars.Current.AddOrUpdateEventAsync(checkca, _event);

                                if (!string.IsNullOrEmpty(_loailaplai))
                                {
                                    // Recurrence is applied only after the event is saved, with
                                    // NgayKetThuc passed as the third argument.
                                    await App._dependency.RecurringEvents()?.SetRecurringCalendar(_loailaplai, _event, NgayKetThuc);
                                }
                                _common.HideLoading();
                                // Unlike the create paths, this path sends no ReloadNV message
                                // after closing.
                                await NavigationService.GoBackAsync();
                            }
                            else
                            {
                                _common.HideLoading();
                                _common.Alert("Thông Báo", "Vui lòng thử lại", "Đóng");
                            }
                        }
                        else
                        {
                            DateTime datebegin = NgayBatDau + GioBatDau;
                            DateTime datend = NgayKetThuc + GioKetThuc;

                            if (_keyNhacViec
                            )
                            {
                                // The ID returned by the insert is stored in the event's Location.
                                // OnNavigatedTo later uses it to match a calendar event to a
                                // CongViecTrongDiem.
                                long _Id = await App._connectAPI.ThemMoi_ListNhacNho_Ins(App._appSetting.DonViID.ToString(),
                                       TieuDeNV, NoiDungNV, null, datebegin.ToString("yyyy/MM/dd HH:mm:ss"), datend.ToString("yyyy/MM/dd HH:mm:ss"));
                                _event.Location = _Id.ToString();
                            }

                            // If the per-user calendar exists, the event goes straight into it.
                            // Otherwise the calendar is created and then read back by name, and
                            // the event is added to that re-read calendar.
                            if (checkca != null)
                            {
                                _event.Reminders.Add(_reminders);
                                await CrossCalendars.Current.AddOrUpdateEventAsync(checkca, _event);
                                if (!string.IsNullOrEmpty(_loailaplai))
                                {
                                    await App._dependency.RecurringEvents()?.SetRecurringCalendar(_loailaplai, _event, NgayKetThuc);
                                }
                                _common.HideLoading();
                                await NavigationService.GoBackAsync();
                                MessagingCenter.Send("true", "ReloadNV");
                            }
                            else
                            {
                                _event.Reminders.Add(_reminders);
                                await CrossCalendars.Current.AddOrUpdateCalendarAsync(_calendar);
                                var newca = (await CrossCalendars.Current.GetCalendarsAsync()).Where(ca => ca.Name == _calendar.Name).FirstOrDefault();
                                if (newca != null)
                                {
                                    await CrossCalendars.Current.AddOrUpdateEventAsync(newca, _event);
                                    if (!string.IsNullOrEmpty(_loailaplai))
                                    {
                                        await App._dependency.RecurringEvents()?.SetRecurringCalendar(_loailaplai, _event, NgayKetThuc);
                                    }
                                    _common.HideLoading();
                                    await NavigationService.GoBackAsync();
                                    MessagingCenter.Send("true", "ReloadNV");
                                }
                                else
                                {
                                    // Nothing is saved to the device here and the page stays open,
                                    // though any insert through App._connectAPI above has already
                                    // been made.
                                    _common.HideLoading();
                                    _common.Alert("Thông báo", "Vui lòng thử lại sau", "Đóng");
                                }
                            }
                        }
                        IsBusy = false;
                        
                    }
                    catch (Exception)
                    {
                        _common.HideLoading();
                        _common.Alert("Thông báo", "Vui lòng thử lại sau", "Đóng");
                        IsBusy = false;
                    }

                });
            }
        }

        public Command ClosePage
        {
            get 
            {
                // Same IsBusy guard as ThemCommand, so a close during a save is ignored.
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
        #endregion
        public Modal_ThemNhacViecViewModel(INavigationService navigationService) : base(navigationService)
        {
            // Order matters: the Reminders collection must exist before ThemCommand adds to it,
            // and the picker lists must be filled before OnNavigatedTo searches them.
            try
            {
                _calendar = new Calendar();
                _event = new CalendarEvent();
                _reminders = new CalendarEventReminder();
                _event.Reminders = new ObservableCollection<CalendarEventReminder>();
                ButtomText = "Thêm";
                ThemPikerItem();
                ThemRecurringItem();
                GetLoaiThongBao();
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Because this is async void, the properties fill in after the awaits complete, and any
        /// exception ends in the empty catch below.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Only the presence of the key matters; its value is ignored.
                if (parameters.ContainsKey("KeyThemNhacViec"))
                {
                    _keyNhacViec = true;
                }
                if (parameters.ContainsKey("EventObj"))
                {
                    // Edit mode needs both EventObj and EditEvent equal to "Edit". With another
                    // EditEvent value nothing loads and NgayKetThuc keeps its default. A missing
                    // EditEvent key throws into the empty catch.
                    if (parameters["EditEvent"].ToString() == "Edit")
                    {
                        var calendar = (await CrossCalendars.Current.GetCalendarsAsync()).Where(ca => ca.Name == $"Dashboard_Q11_{App._appSetting.UserID}")?.FirstOrDefault();
                        _congViecTrongDiem = (CongViecTrongDiem)parameters["EventObj"];

                        // event_tam is built from the passed object and is used when no matching
                        // device event is found.
                        var event_tam = new CalendarEvent();
                        CalendarEventReminder reminder = new CalendarEventReminder();
                        // The server keeps no lead time, so the alert fires at the start, as
                        // when the dashboard copies the task into the calendar.
                        reminder.TimeBefore = TimeSpan.Zero;
                        reminder.Method = CalendarReminderMethod.Alert;
                        _reminders = reminder;
                        event_tam.Start = _congViecTrongDiem.NgayNhacNho;
                        event_tam.End = _congViecTrongDiem.NgayKetThuc;
                        event_tam.Description = _congViecTrongDiem.NoiDung;
                        event_tam.Name = _congViecTrongDiem.TieuDe;
                        event_tam.Location = _congViecTrongDiem.ID.ToString();

                        event_tam.Reminders = new List<CalendarEventReminder>();
                        event_tam.Reminders.Add(reminder);

                        // Searches from today to one tick before midnight 30 days ahead, i.e.
                        // today plus the next 29 days. An event outside that window falls back to
                        // event_tam.
                        var events = await CrossCalendars.Current.GetEventsAsync(calendar, DateTime.Now.Date,
                           DateTime.Now.Date.AddDays(30).AddTicks(-1));
                        CalendarEvent newevent = new CalendarEvent();
                        // A device event whose Location equals the passed ID wins. An empty or
                        // unmatched result falls back to event_tam, and a null result leaves the
                        // blank CalendarEvent created just above.
                        if (events != null && events.Count > 0)
                        {
                            newevent = (events.Where(x => x.Location == event_tam.Location))?.FirstOrDefault();
                        }
                        if (newevent == null || (events != null && events.Count < 1))
                        {
                            newevent = event_tam;
                        }
                        // GioBatDau is set before GioKetThuc because its setter overwrites
                        // GioKetThuc with start plus one hour; the next assignment then restores
                        // the stored end time.
                        NgayBatDau = newevent.Start.Date;
                        GioBatDau = newevent.Start.TimeOfDay;
                        NgayKetThuc = newevent.End.Date;
                        GioKetThuc = newevent.End.TimeOfDay;
                        NoiDungNV = newevent.Description;
                        TieuDeNV = newevent.Name;
                        Title = "Sửa nhắc việc";
                        ButtomText = "Đồng ý";
                        if (newevent.Reminders?.Count > 0)
                        {
                            // Takes the stored lead time and matches it to a picker entry, so only
                            // entries equal to that value get selected.
                            ThoiGianThongBao = (newevent.Reminders.FirstOrDefault()).TimeBefore;
                            // For a lead time with no matching entry, such as 20 minutes, no item
                            // is selected, but ThoiGianThongBao still carries 20 minutes into the
                            // next save.
                            foreach (var item in SourcePiker)
                            {
                                if (item.Time == newevent.Reminders.FirstOrDefault().TimeBefore)
                                {
                                    ItemPiker = item;
                                }
                            }
                        }
                        // Only the first semicolon-separated part of GetRecurring's result is
                        // compared with each Value, ignoring case; a first part of "daily" selects
                        // the Daily entry.
                        var recurr = App._dependency.RecurringEvents()?.GetRecurring(newevent)?.Split(new string[] { ";" }, StringSplitOptions.None);
                        if (recurr != null)
                        {
                            foreach (var item in SourceRecurring)
                            {
                                if (recurr[0].ToLower() == item.Value.ToLower())
                                {
                                    ItemRecurring = item;
                                }
                            }
                        }

                        // From here _event is the loaded event, so saving edits it in place.
                        // _isUpdate is set only after the NgayKetThuc setter has already run its
                        // create-mode check, and IsEnableHN is then forced on.
                        _event = newevent;
                        _isUpdate = true;
                        IsEnableHN = true;
                    }
                }
                else
                {
                    // In create mode the end date starts equal to the start date, so the setter
                    // leaves IsEnableHN false.
                    NgayKetThuc = NgayBatDau;
                }

                
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Seven fixed lead times from zero to one day. OnNavigatedTo selects an entry by Time, and
        /// each Time here is distinct.
        /// </summary>
        private void ThemPikerItem()
        {
            SourcePiker = new ObservableCollection<PikerReminder>();
            SourcePiker.Add(new PikerReminder() { ID = 1, DisplayName = "Đúng giờ", Time = TimeSpan.FromMinutes(0), Loai = "phút" });
            SourcePiker.Add(new PikerReminder() { ID = 2, DisplayName = "Trước 5 phút", Time = TimeSpan.FromMinutes(5), Loai = "phút" });
            SourcePiker.Add(new PikerReminder() { ID = 3, DisplayName = "Trước 10 phút", Time = TimeSpan.FromMinutes(10), Loai = "phút" });
            SourcePiker.Add(new PikerReminder() { ID = 4, DisplayName = "Trước 15 phút", Time = TimeSpan.FromMinutes(15), Loai = "phút" });
            SourcePiker.Add(new PikerReminder() { ID = 5, DisplayName = "Trước 30 phút", Time = TimeSpan.FromMinutes(30), Loai = "phút" });
            SourcePiker.Add(new PikerReminder() { ID = 6, DisplayName = "Trước 1 giờ", Time = TimeSpan.FromHours(1), Loai = "giờ" });
            SourcePiker.Add(new PikerReminder() { ID = 7, DisplayName = "Trước 1 ngày", Time = TimeSpan.FromDays(1), Loai = "ngày" });
        }
        /// <summary>
        /// Each Value is the string compared with GetRecurring's output in OnNavigatedTo. A picked
        /// item's Value is also what the Recurring message stores in _loailaplai for
        /// SetRecurringCalendar.
        /// </summary>
        private void ThemRecurringItem()
        {
            SourceRecurring = new ObservableCollection<PikerRecurring>();
            SourceRecurring.Add(new PikerRecurring() { ID = 1, DisplayName = "Hàng ngày", Value = "Daily" });
            SourceRecurring.Add(new PikerRecurring() { ID = 2, DisplayName = "Hàng tháng", Value = "Monthly" });
            SourceRecurring.Add(new PikerRecurring() { ID = 3, DisplayName = "Hàng năm", Value = "Yearly" });
        }

        private void GetLoaiThongBao()
        {
            try
            {
                // Both subscriptions are tied to this instance. A payload of another type makes
                // the as-cast null, and the resulting exception is caught, so nothing changes.
                MessagingCenter.Subscribe<object>(this, "ThoiGianNhacNho", (loai) =>
                {
                    try
                    {
                        PikerReminder item = loai as PikerReminder;
                        ThoiGianThongBao = item.Time;
                    }
                    catch (Exception)
                    {

                    }
                });
                MessagingCenter.Subscribe<object>(this, "Recurring", (loai) =>
                {
                    try
                    {
                        PikerRecurring item = loai as PikerRecurring;
                        _loailaplai = item.Value;
                    }
                    catch (Exception)
                    {

                    }
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Drops both subscriptions taken in GetLoaiThongBao, so a destroyed page no longer
        /// receives picks.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            MessagingCenter.Unsubscribe<object>(this, "ThoiGianNhacNho");
            MessagingCenter.Unsubscribe<object>(this, "Recurring");
        }
    }
}
