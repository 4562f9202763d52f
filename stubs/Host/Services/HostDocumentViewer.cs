// Stand-in for the Android document viewer: instead of opening the file in another app, the
// host reports which file it would open and how large it is.
using System.IO;
using CyviRo.Interfaces;

namespace CyviRo.Host.Services
{
    public class HostDocumentViewer : IDocumentViewer
    {
        public void ShowDocumentFile(string filepath)
        {
            long size = File.Exists(filepath) ? new FileInfo(filepath).Length : -1;
            ConsoleUi.Note("opens file", filepath + " (" + size + " bytes)");
        }

        public void ShowOnlineFile(string url)
        {
            ConsoleUi.Note("opens address", url);
        }

        public void OpenFileDownloaded(string filepath, string mimeType)
        {
            ShowDocumentFile(filepath);
        }
    }
}
