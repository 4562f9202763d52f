/*
 * Contract that returns paths for a named directory and for a picture directory.
 */
using Xamarin.Forms;

namespace CyviRo.Interfaces
{
    public interface ICreateDirectory
    {
        string DirectoryPath(string directoryName);
        string PictureDirectoryPath(string pictureDirectoryPath);
    }
}
