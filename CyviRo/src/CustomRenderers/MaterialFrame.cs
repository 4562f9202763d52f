using Xamarin.Forms;

namespace CyviRo.CustomRenderers
{
    /// <summary>
    /// Frame with a material shadow whose depth the platform renderer takes from Elevation.
    /// </summary>
    public class MaterialFrame : Frame
    {
        public static readonly BindableProperty ElevationProperty =
            BindableProperty.Create(nameof(Elevation), typeof(float), typeof(MaterialFrame), 4.0f);

        public float Elevation
        {
            get { return (float)GetValue(ElevationProperty); }
            set { SetValue(ElevationProperty, value); }
        }
    }
}
