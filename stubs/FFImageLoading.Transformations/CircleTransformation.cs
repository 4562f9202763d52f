// Stand-in for FFImageLoading.Transformations.CircleTransformation: the circle crop with a border
// that CachedImage.Transformations holds. It only carries its settings.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }
    }
}
