/*
 * Enum that classifies media as an image, a video or a file.
 */
namespace CyviRo.Models.Media
{
        public enum MediaFileType
        {
            Image,
            Video,
            File
        }
}
