/*
 * Options for an Android notification channel: name, description, and flags for vibration and
 * badge display.
 */
namespace CyviRo.Services.Notifications
{
    public interface IAndroidChannelOptions
    {
        string Name { get; set; }
        string Description { get; set; }
        bool EnableVibration { get; set; }
        bool ShowBadge { get; set; }
    }
}
