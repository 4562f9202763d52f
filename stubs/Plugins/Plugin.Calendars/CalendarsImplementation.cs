// Stand-in for the device calendar behind Plugin.Calendars: calendars and their events are kept in
// memory for the life of the process. The store holds copies, so an event changed by the app after
// it was saved changes on the device only when it is saved again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public class CalendarsImplementation : ICalendars
    {
        private readonly object _gate = new object();
        private readonly List<StoredCalendar> _calendars = new List<StoredCalendar>();

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            lock (_gate)
            {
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
                StoredCalendar stored = Find(calendar);
                if (stored == null)
                {
                    stored = new StoredCalendar { Id = Guid.NewGuid().ToString("N") };
                    _calendars.Add(stored);
                    calendar.ExternalID = stored.Id;
                }

                stored.Name = calendar.Name;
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
            }

            return Task.CompletedTask;
        }

        public Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (_gate)
            {
                StoredCalendar stored = Find(calendar);
                bool removed = stored != null
                    && !string.IsNullOrEmpty(calendarEvent?.ExternalID)
                    && stored.Events.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID) > 0;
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

            public List<CalendarEvent> Events { get; } = new List<CalendarEvent>();
        }
    }
}
