// Stand-in for Plugin.Calendars.CrossCalendars: the device calendar.
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        public static ICalendars Current { get; set; } = new CalendarsImplementation();
    }
}
