/*
 * Contract that builds a video thumbnail ImageSource from a URL and a long usecond value.
 */
using Xamarin.Forms;

namespace CyviRo.Interfaces
{
    public interface IThumbnailVideo
    {
        ImageSource GenerateThumbImage(string url, long usecond);
    }
}
