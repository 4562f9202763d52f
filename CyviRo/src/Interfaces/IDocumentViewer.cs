/*
 * Contract to show a local file, an online URL, or a downloaded file opened by MIME type.
 */
namespace CyviRo.Interfaces
{
    public interface IDocumentViewer
    {
        void ShowDocumentFile(string filepath);
        void ShowOnlineFile(string url);
        void OpenFileDownloaded(string filepath, string mimeType);
    }
}
