using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Row cell of lists whose rows change height when tapped; the page calls ForceUpdateSize on it.
    /// </summary>
    public class CustomFoceUpdateCell : ViewCell
    {
    }
}
