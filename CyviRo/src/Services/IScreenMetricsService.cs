namespace CyviRo.Services
{
    /// <summary>
    /// The platform's screen size (DependencyService); the chat list snaps its floating button with it.
    /// </summary>
    public interface IScreenMetricsService
    {
        ScreenMetrics GetScreenMetrics();
    }
}
