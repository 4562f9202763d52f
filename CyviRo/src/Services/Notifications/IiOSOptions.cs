/*
 * iOS options: whether to set the app badge, and the badge count to use.
 */
namespace CyviRo.Services.Notifications
{
    public interface IiOSOptions
    {
        bool SetBadgeCount { get; }
        int BadgeCount { get; }
    }
}
