// Stand-in for the Android head's ICalendar: the recurrence of the device calendar's events (the
// Plugin.Calendars stand-in's), kept by event id, and deleting an event from its calendar.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyviRo.Interfaces;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;

namespace CyviRo.Host.Services
{
    public class HostCalendar : ICalendar
    {
        // Event ExternalID → its rule, the repeat kind first: "Daily;UNTIL=20261231".
        private readonly Dictionary<string, string> _rules = new Dictionary<string, string>();

        /// <summary>The event's rule, or null when it does not repeat.</summary>
        public string GetRecurring(CalendarEvent eventobj)
        {
            lock (_rules)
                return eventobj?.ExternalID != null && _rules.TryGetValue(eventobj.ExternalID, out var rule) ? rule : null;
        }

        public Task SetRecurringCalendar(string loai, CalendarEvent eventobj, DateTime enddate)
        {
            if (string.IsNullOrEmpty(eventobj?.ExternalID))
                throw new ArgumentException("The event is not on the device.", nameof(eventobj));
            lock (_rules)
                _rules[eventobj.ExternalID] = loai + ";UNTIL=" + enddate.ToString("yyyyMMdd");
            return Task.CompletedTask;
        }

        /// <summary>Removes the event (and its rule) from whichever calendar holds it; false when none does.</summary>
        public async Task<bool> DeleteEvent(CalendarEvent eventobj)
        {
            if (string.IsNullOrEmpty(eventobj?.ExternalID))
                return false;
            foreach (var calendar in await CrossCalendars.Current.GetCalendarsAsync())
            {
                if (await CrossCalendars.Current.DeleteEventAsync(calendar, eventobj))
                {
                    lock (_rules)
                        _rules.Remove(eventobj.ExternalID);
                    return true;
                }
            }
            return false;
        }
    }
}
