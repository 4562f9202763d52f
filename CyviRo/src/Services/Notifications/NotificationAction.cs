/*
 * Notification outcomes, each a distinct power of two, so bitwise combinations of them stay
 * unambiguous.
 */
namespace CyviRo.Services.Notifications
{
    public enum NotificationAction
    {
        Timeout = 1,
        Clicked = 2,
        Dismissed = 4,
        ApplicationHidden = 8,
        Failed = 16,
        NotApplicable = 32
    }
}
