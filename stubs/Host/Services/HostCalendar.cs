// Stand-in for the Android head's ICalendar: the repeat rules and the deletion of events in the
// device calendar (the Plugin.Calendars stand-in). A rule is kept by the event's id in
// LocalApplicationData/CyviRo/recurrence.json, beside the calendar, as "<Daily|Monthly|Yearly>;UNTIL=yyyyMMdd".
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CyviRo.Interfaces;
using Newtonsoft.Json;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;

namespace CyviRo.Host.Services
{
    public class HostCalendar : ICalendar
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyviRo", "recurrence.json");

        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        static void Save(Dictionary<string, string> rules)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(rules, Formatting.Indented));
        }

        public string GetRecurring(CalendarEvent eventobj)
            => eventobj?.ExternalID != null && Load().TryGetValue(eventobj.ExternalID, out var rule) ? rule : null;

        public Task SetRecurringCalendar(string loai, CalendarEvent eventobj, DateTime enddate)
        {
            var rules = Load();
            rules[eventobj.ExternalID] = loai + ";UNTIL=" + enddate.ToString("yyyyMMdd");
            Save(rules);
            return Task.CompletedTask;
        }

        /// <summary>Removes the event (and its rule) from whichever calendar holds it.</summary>
        public async Task<bool> DeleteEvent(CalendarEvent eventobj)
        {
            foreach (var calendar in await CrossCalendars.Current.GetCalendarsAsync())
            {
                if (await CrossCalendars.Current.DeleteEventAsync(calendar, eventobj))
                {
                    var rules = Load();
                    rules.Remove(eventobj.ExternalID);
                    Save(rules);
                    return true;
                }
            }
            return false;
        }
    }
}
