using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Button whose text the platform renderer centres; a plain Button otherwise.
    /// </summary>
    public class CustomButtonCenter : Button
    {
    }
}
