using Xamarin.Forms;

namespace CyviRo.Extensions
{
    /// <summary>
    /// Holds an image that the platform lets the user pinch to zoom.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
    }
}
