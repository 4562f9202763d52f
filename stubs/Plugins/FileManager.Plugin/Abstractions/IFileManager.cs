// Stand-in for FileManager.Plugin.Abstractions.IFileManager: making and starting a download.
using System.Threading.Tasks;

namespace FileManager.Plugin.Abstractions
{
    public interface IFileManager
    {
        /// <summary>
        /// A download of <paramref name="url"/>, not started yet, so handlers can be attached.
        /// </summary>
        IDownloadFile CreateFileDownload(string url);

        /// <summary>
        /// Starts the download; the task ends when it has finished or failed.
        /// </summary>
        Task StartDownloadFile(IDownloadFile file);
    }
}
