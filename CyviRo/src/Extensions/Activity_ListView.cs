using Xamarin.Forms;

namespace CyviRo.Extensions
{
    /// <summary>
    /// Footer of a paged list: a small spinner while the next page loads.
    /// </summary>
    public class Activity_ListView : ContentView
    {
        public Activity_ListView()
        {
            Content = new ActivityIndicator { IsRunning = true, HeightRequest = 30, Color = Color.FromHex("#224C98") };
        }
    }
}
