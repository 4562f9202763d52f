// Stand-in for FileManager.Plugin.Abstractions.FileResultStatus and FileResultProgress: what the
// download events carry.
namespace FileManager.Plugin.Abstractions
{
    public class FileResultStatus
    {
        public FileResultStatus(FileStatus statusCode)
        {
            StatusCode = statusCode;
        }

        public FileStatus StatusCode { get; }
    }

    public class FileResultProgress
    {
        public FileResultProgress(double percentage)
        {
            Percentage = percentage;
        }

        /// <summary>
        /// Percent downloaded, 0 to 100.
        /// </summary>
        public double Percentage { get; }
    }
}
