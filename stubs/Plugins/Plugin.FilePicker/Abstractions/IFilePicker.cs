// Stand-in for Plugin.FilePicker.Abstractions.IFilePicker: lets the person choose a file; null means
// the pick was cancelled.
using System.Threading.Tasks;

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);
    }
}
