using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// The message list of a conversation; its platform renderer keeps the scroll at the newest
    /// message when rows are added.
    /// </summary>
    public class CustomListViewChat : ListView
    {
    }
}
