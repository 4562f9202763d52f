// Stand-in for Plugin.Calendars.Abstractions.Calendar: one calendar on the device.
namespace Plugin.Calendars.Abstractions
{
    public class Calendar
    {
        public string Name { get; set; }

        /// <summary>
        /// The device's id for the calendar; set when it is stored.
        /// </summary>
        public string ExternalID { get; set; }
    }
}
