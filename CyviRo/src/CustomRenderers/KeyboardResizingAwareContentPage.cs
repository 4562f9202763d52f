using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Page whose platform renderer shrinks it above the soft keyboard, so the chat input bar
    /// stays in sight.
    /// </summary>
    public class KeyboardResizingAwareContentPage : ContentPage
    {
    }
}
