// Stand-in for FFImageLoading.Forms.ImageSourceConverter: turns a file name or URL into an
// ImageSource the same way Xamarin.Forms' own converter does.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
        }
    }
}
