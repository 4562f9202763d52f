// Stand-in for the Android head's ICreateDirectory: the app's folders live under this machine's
// local application data.
using System;
using System.IO;
using CyviRo.Interfaces;

namespace CyviRo.Host.Services
{
    public class HostDirectory : ICreateDirectory
    {
        static string Root => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyviRo");

        public string DirectoryPath(string directoryName)
        {
            string path = Path.Combine(Root, directoryName.TrimStart('/'));
            Directory.CreateDirectory(path);
            return path;
        }

        public string PictureDirectoryPath(string pictureDirectoryPath)
        {
            return DirectoryPath(Path.Combine("Pictures", pictureDirectoryPath.TrimStart('/')));
        }
    }
}
