using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// DatePicker that the platform renderer draws without its underline.
    /// </summary>
    public class BorderlessDatePicker : DatePicker
    {
    }
}
