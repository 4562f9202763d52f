// Stand-in for Plugin.Calendars.Abstractions.CalendarEventReminder and CalendarReminderMethod: when
// and how an event reminds the person.
using System;

namespace Plugin.Calendars.Abstractions
{
    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; }

        public CalendarReminderMethod Method { get; set; }
    }

    public enum CalendarReminderMethod
    {
        Default,
        Alert,
        Email,
        Sms
    }
}
