// Stand-in for the platform part of Plugin.FilePicker. There is no file chooser here: the host's
// console or a test answers through PickFileHandler with the path of an existing file, or null to
// cancel; with no handler set, every pick is cancelled. The chosen file is read into DataArray.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public class FilePickerImplementation : IFilePicker
    {
        /// <summary>
        /// Gets the allowed types (null for any) and returns the chosen file's path, or null.
        /// </summary>
        public Func<string[], Task<string>> PickFileHandler { get; set; }

        public async Task<FileData> PickFile(string[] allowedTypes = null)
        {
            var handler = PickFileHandler;
            string path = handler == null ? null : await handler(allowedTypes).ConfigureAwait(false);
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            return new FileData
            {
                DataArray = File.ReadAllBytes(path),
                FileName = Path.GetFileName(path),
                FilePath = path
            };
        }
    }
}
