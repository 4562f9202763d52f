/*
 * Declares three enums: drag start modes, drag direction limits, and left or right image
 * alignment.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    public enum DragMode
    {
        Touch,
        LongPress
    }

    public enum DragDirectionType
    {
        All,
        Vertical,
        Horizontal
    }

    public enum ImageAlignment
    {
        Left,
        Right
    }

    
}
