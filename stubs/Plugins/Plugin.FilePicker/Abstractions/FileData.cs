// Stand-in for Plugin.FilePicker.Abstractions.FileData: a chosen file, its bytes, name and path.
namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public byte[] DataArray { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}
