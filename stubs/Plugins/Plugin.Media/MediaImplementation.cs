// Stand-in for the platform part of Plugin.Media. There is no camera or gallery here: the host's
// console or a test answers through the handlers with the path of an existing file, or null to
// cancel; with no handler set, every capture and pick is cancelled. A taken photo or video is
// copied into the app's media folder under the options' Directory and Name, as a camera would
// store it; a picked photo is returned where it is.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public class MediaImplementation : IMedia
    {
        public Func<StoreCameraMediaOptions, Task<string>> TakePhotoHandler { get; set; }

        public Func<PickMediaOptions, Task<string>> PickPhotoHandler { get; set; }

        public Func<StoreVideoOptions, Task<string>> TakeVideoHandler { get; set; }

        public bool IsCameraAvailable { get; set; } = true;

        public bool IsTakePhotoSupported { get; set; } = true;

        public bool IsPickPhotoSupported { get; set; } = true;

        public bool IsTakeVideoSupported { get; set; } = true;

        /// <summary>
        /// Where taken photos and videos are stored (LocalApplicationData/CyviRo/Media by default).
        /// </summary>
        public string MediaFolder { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            "CyviRo",
            "Media");

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var handler = TakePhotoHandler;
            string source = handler == null ? null : await handler(options).ConfigureAwait(false);
            return Store(source, options);
        }

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var handler = PickPhotoHandler;
            string source = handler == null ? null : await handler(options).ConfigureAwait(false);
            return string.IsNullOrEmpty(source) ? null : new MediaFile(source);
        }

        public async Task<MediaFile> TakeVideoAsync(StoreVideoOptions options)
        {
            var handler = TakeVideoHandler;
            string source = handler == null ? null : await handler(options).ConfigureAwait(false);
            return Store(source, options);
        }

        private MediaFile Store(string source, StoreMediaOptions options)
        {
            if (string.IsNullOrEmpty(source))
            {
                return null;
            }

            string folder = MediaFolder;
            if (!string.IsNullOrEmpty(options?.Directory))
            {
                folder = Path.Combine(folder, options.Directory);
            }

            string name = string.IsNullOrEmpty(options?.Name) ? Path.GetFileName(source) : options.Name;
            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, name);
            File.Copy(source, target, true);
            return new MediaFile(target);
        }
    }
}
