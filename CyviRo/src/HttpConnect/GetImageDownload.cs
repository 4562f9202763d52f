/*
 * Holds a file name paired with its raw byte content.
 */
namespace CyviRo.HttpConnect
{
    public class GetImageDownload
    {
        public string fileName { get; set; }

        public byte[] bytes { get; set; }

    }
}
