// Stand-in for the device calendar behind Plugin.Calendars: calendars and their events are kept in
// a JSON file beside the settings, LocalApplicationData/CyviRo/calendars.json, read on every call
// and written on every change, so they outlast the process as a phone's calendar does. The store
// holds copies, so an event changed by the app after it was saved changes on the device only when
// it is saved again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    /// <summary>
    /// Keeps calendars and their events in a JSON file under LocalApplicationData instead of the
    /// platform's own calendar store, which Plugin.Calendars uses. The file is reloaded under a
    /// lock at the start of each call and rewritten after each change. GetCalendarsAsync therefore
    /// lists only calendars added through this class, other calendar apps on the machine never see
    /// these events, and deleting the file removes every calendar and event along with their
    /// ExternalIDs.
    /// </summary>
    public class CalendarsImplementation : ICalendars
    {
        private readonly object _gate = new object();
        private List<StoredCalendar> _calendars = new List<StoredCalendar>();

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolderOption.DoNotVerify), "CyviRo", "calendars.json");

        private void Load()
        {
            _calendars = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<List<StoredCalendar>>(File.ReadAllText(FilePath)) ?? new List<StoredCalendar>()
                : new List<StoredCalendar>();
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_calendars, Formatting.Indented));
        }

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            lock (_gate)
            {
                Load();
                IList<Calendar> result = _calendars
                    .Select(c => new Calendar { Name = c.Name, ExternalID = c.Id })
                    .ToList();
                return Task.FromResult(result);
            }
        }

        public Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end)
        {
            lock (_gate)
            {
                Load();
                // An unknown calendar (or none) has no events.
                StoredCalendar stored = Find(calendar);
                IList<CalendarEvent> result = stored == null
                    ? new List<CalendarEvent>()
                    : stored.Events
                        .Where(e => e.Start <= end && e.End >= start)
                        .OrderBy(e => e.Start)
                        .Select(Copy)
                        .ToList();
                return Task.FromResult(result);
            }
        }

        public Task AddOrUpdateCalendarAsync(Calendar calendar)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            lock (_gate)
            {
                Load();
                StoredCalendar stored = Find(calendar);
                if (stored == null)
                {
                    stored = new StoredCalendar { Id = Guid.NewGuid().ToString("N") };
                    _calendars.Add(stored);
                    calendar.ExternalID = stored.Id;
                }

                stored.Name = calendar.Name;
                Save();
            }

            return Task.CompletedTask;
        }

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            if (calendarEvent == null)
            {
                throw new ArgumentNullException(nameof(calendarEvent));
            }

            lock (_gate)
            {
                Load();
                StoredCalendar stored = Find(calendar);
                if (stored == null)
                {
                    throw new ArgumentException("The calendar is not on the device.", nameof(calendar));
                }

                // An event keeps its id when it is saved again, also into another calendar.
                if (string.IsNullOrEmpty(calendarEvent.ExternalID))
                {
                    calendarEvent.ExternalID = Guid.NewGuid().ToString("N");
                }

                foreach (StoredCalendar c in _calendars)
                {
                    c.Events.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID);
                }

                stored.Events.Add(Copy(calendarEvent));
                Save();
            }

            return Task.CompletedTask;
        }

        public Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (_gate)
            {
                Load();
                StoredCalendar stored = Find(calendar);
                bool removed = stored != null
                    && !string.IsNullOrEmpty(calendarEvent?.ExternalID)
                    && stored.Events.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID) > 0;
                if (removed)
                {
                    Save();
                }

                return Task.FromResult(removed);
            }
        }

        private StoredCalendar Find(Calendar calendar)
        {
            if (calendar == null || string.IsNullOrEmpty(calendar.ExternalID))
            {
                return null;
            }

            return _calendars.FirstOrDefault(c => c.Id == calendar.ExternalID);
        }

        private static CalendarEvent Copy(CalendarEvent e)
        {
            return new CalendarEvent
            {
                Name = e.Name,
                Description = e.Description,
                Start = e.Start,
                End = e.End,
                AllDay = e.AllDay,
                Location = e.Location,
                ExternalID = e.ExternalID,
                Reminders = e.Reminders?
                    .Where(r => r != null)
                    .Select(r => new CalendarEventReminder { TimeBefore = r.TimeBefore, Method = r.Method })
                    .ToList()
            };
        }

        private sealed class StoredCalendar
        {
            public string Id { get; set; }

            public string Name { get; set; }

            public List<CalendarEvent> Events { get; set; } = new List<CalendarEvent>();
        }
    }
}
