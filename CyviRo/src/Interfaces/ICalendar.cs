/*
 * Contract for calendar recurrence: read an event's recurrence, set a recurring rule by type and
 * end date, and delete an event.
 */
using Plugin.Calendars.Abstractions;
using System;
using System.Threading.Tasks;

namespace CyviRo.Interfaces
{
    public interface ICalendar
    {
        string GetRecurring(CalendarEvent eventobj);
        Task SetRecurringCalendar(string loai, CalendarEvent eventobj, DateTime enddate);
        Task<bool> DeleteEvent(CalendarEvent eventobj);
    }
}
