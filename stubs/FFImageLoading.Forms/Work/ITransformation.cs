// Stand-in for FFImageLoading.Work.ITransformation: the element type of CachedImage.Transformations.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
