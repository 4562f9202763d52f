// Stand-in for FileManager.Plugin.Abstractions.IDownloadFile: one download, where it is written and
// its status and progress events (the sender is the IDownloadFile).
using System;

namespace FileManager.Plugin.Abstractions
{
    public interface IDownloadFile
    {
        string Url { get; }

        string DestinationPathName { get; }

        event EventHandler<FileResultStatus> FileDownloadCallback;

        event EventHandler<FileResultProgress> FileDownloadProgress;
    }
}
