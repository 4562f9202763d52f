/*
 * Plain data holder for one image entry: an ID, a URL string, a thumbnail ImageSource and
 * LoaiFile.
 */
using Xamarin.Forms;

namespace CyviRo.ViewModels.Modal
{
    public class ArrayImage
    {
        public int ID { get; set; }
        public string ImageURL { get; set; }
        public ImageSource VideoThumb { get; set; }
        public string LoaiFile { get; set; }
    }
}
