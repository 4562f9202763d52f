namespace CyviRo.Models.Media
{
    /// <summary>
    /// One item picked from the gallery: its local path and whether it is an image or a video.
    /// </summary>
    public class MediaFile_Custom
    {
        public string Path { get; set; }
        public MediaFileType Type { get; set; }
    }
}
