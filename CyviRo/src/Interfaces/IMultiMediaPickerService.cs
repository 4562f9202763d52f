/*
 * Contract for picking several photos or videos as MediaFile_Custom lists; PickPhotosAsync
 * defaults isChat to true.
 */
using CyviRo.Models.Media;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyviRo.Interfaces
{
    public interface IMultiMediaPickerService
    {
        Task<IList<MediaFile_Custom>> PickPhotosAsync(bool isChat = true);

        Task<IList<MediaFile_Custom>> PickVideosAsync();
    }
}
