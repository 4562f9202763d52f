/*
 * Android notification options; SmallDrawableIcon is a nullable int, so it can be left unset.
 */
namespace CyviRo.Services.Notifications
{
    public interface IAndroidOptions
    {
        int? SmallDrawableIcon { get; set; }
        string HexColor { get; set; }
        bool ForceOpenAppOnNotificationTap { get; set; }
        IAndroidChannelOptions ChannelOptions { get; set; }
    }
}
