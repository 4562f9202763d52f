/*
 * Contract that saves the photo at a given file path and returns a bool result.
 */
using CyviRo.Models.Media;
using System.Threading.Tasks;

namespace CyviRo.Interfaces
{
    public interface ISavePhotosToAlbum
    {
        Task<bool> SavePhotosWithFilePath(string Path);
    }
}
