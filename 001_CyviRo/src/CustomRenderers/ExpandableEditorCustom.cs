using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Editor that the platform renderer draws without a frame and lets grow with its text.
    /// </summary>
    public class ExpandableEditorCustom : Editor
    {
    }
}
