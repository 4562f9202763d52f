// Stand-in for the Android head's MultiMediaPickerService (the gallery): the person at the
// console names the files to pick, and the result is also sent as the MessagingCenter message
// "SelectedMultiImage" that MainActivity sends after the gallery returns.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyviRo.Interfaces;
using CyviRo.Models.Media;
using Xamarin.Forms;

namespace CyviRo.Host.Services
{
    public class HostMediaPicker : IMultiMediaPickerService
    {
        public Task<IList<MediaFile_Custom>> PickPhotosAsync(bool isChat)
        {
            return Pick("Chọn ảnh (đường dẫn tập tin, cách nhau bởi dấu phẩy)", MediaFileType.Image);
        }

        public Task<IList<MediaFile_Custom>> PickVideosAsync()
        {
            return Pick("Chọn video (đường dẫn tập tin, cách nhau bởi dấu phẩy)", MediaFileType.Video);
        }

        static async Task<IList<MediaFile_Custom>> Pick(string question, MediaFileType type)
        {
            string answer = await ConsoleUi.Ask(question, null);
            IList<MediaFile_Custom> files = (answer ?? "").Split(',')
                .Select(p => p.Trim())
                .Where(File.Exists)
                .Select(p => new MediaFile_Custom { Path = p, Type = type })
                .ToList();
            MessagingCenter.Send<List<string>>(files.Select(f => f.Path).ToList(), "SelectedMultiImage");
            return files;
        }
    }
}
