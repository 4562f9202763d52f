// Stand-in for Plugin.Calendars.Abstractions.CalendarEvent: one event in a device calendar.
using System;
using System.Collections.Generic;

namespace Plugin.Calendars.Abstractions
{
    public class CalendarEvent
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public bool AllDay { get; set; }

        public string Location { get; set; }

        public IList<CalendarEventReminder> Reminders { get; set; }

        /// <summary>
        /// The device's id for the event; set when it is stored.
        /// </summary>
        public string ExternalID { get; set; }
    }
}
