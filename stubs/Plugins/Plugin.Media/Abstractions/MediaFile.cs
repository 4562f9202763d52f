// Stand-in for Plugin.Media.Abstractions.MediaFile: a photo or video file on the device.
namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
