// Stand-in for FileManager.Plugin.Abstractions.FileStatus: the states the app's download handlers
// switch on.
namespace FileManager.Plugin.Abstractions
{
    public enum FileStatus
    {
        Pending,
        Created,
        Started,
        Downloading,
        DoneDownloading,
        Done,
        Cancelling,
        Cancelled,
        ResetFileDownload,
        FileExist,
        NotFound,
        NotSubscribedOrGranted,
        LessDiskSpace,
        ErrorCreatingFile,
        DownloadError,
        DownloadDecompressionError,
        Failed,
        Error
    }
}
