using Xamarin.Forms;

namespace CyviRo.Extensions
{
    /// <summary>
    /// The "no results" panel that lists show in place of their rows.
    /// </summary>
    public class KhongCoKetQuaView : ContentView
    {
        public KhongCoKetQuaView()
        {
            Content = new Label
            {
                Text = "Không có kết quả",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Gray,
            };
        }
    }
}
