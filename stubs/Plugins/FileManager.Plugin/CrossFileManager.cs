// Stand-in for FileManager.Plugin.CrossFileManager: the file downloader.
using FileManager.Plugin.Abstractions;

namespace FileManager.Plugin
{
    public static class CrossFileManager
    {
        public static IFileManager Current { get; set; } = new FileManagerImplementation();
    }
}
