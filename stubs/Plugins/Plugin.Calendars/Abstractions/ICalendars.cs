// Stand-in for Plugin.Calendars.Abstractions.ICalendars: reading and writing the device's calendars
// and their events.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Calendars.Abstractions
{
    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();

        /// <summary>
        /// The events of <paramref name="calendar"/> that overlap start..end, earliest first.
        /// </summary>
        Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end);

        /// <summary>
        /// Stores a new calendar (and gives it an ExternalID) or renames a stored one.
        /// </summary>
        Task AddOrUpdateCalendarAsync(Calendar calendar);

        /// <summary>
        /// Stores a new event in <paramref name="calendar"/> (and gives it an ExternalID) or
        /// replaces the stored event with the same ExternalID.
        /// </summary>
        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);

        /// <summary>
        /// Removes the event with the ExternalID of <paramref name="calendarEvent"/>; false when
        /// there is none. The app deletes through its own ICalendar service, which the host
        /// implements with this.
        /// </summary>
        Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent);
    }
}
