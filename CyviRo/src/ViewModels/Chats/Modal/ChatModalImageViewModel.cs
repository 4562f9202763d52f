/*
 * Backs a full-screen image viewer that receives an image URL through navigation and offers two
 * actions: saving the image to the device or passing it on to the share screen. OnNavigatedTo
 * fills UrlImage from the "myUrl" parameter, and both commands read it later. Each command checks
 * IsBusy first, so a second tap while one is running is ignored.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Prism.Navigation;
using CyviRo.Commons;
using Prism.AppModel;
using Xamarin.Essentials;
using System.Net.Http;
using System.Linq;
using Xamarin.Forms;
using CyviRo.Interfaces;

namespace CyviRo.ViewModels.Chats.Modal
{
    public class ChatModalImageViewModel : ViewModelBase
    {
        private string _urlImage;
        public string UrlImage
        {
            get { return _urlImage; }
            set { SetProperty(ref _urlImage, value); }
        }
        /// <summary>
        /// Saving takes one of two routes. On iOS a platform service stores the image straight from
        /// its URL. On other platforms the image is fetched as base64 and written to the path
        /// GetPathFileBase64 gives. An empty UrlImage does nothing except clear IsBusy.
        /// </summary>
        public Command SavePhoto => new Command(async () =>
        {
            ICommon _common = new Common();
            if (!IsBusy)
            {
                IsBusy = true;
                if (!string.IsNullOrEmpty(UrlImage))
                {
                    if(Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
                    {
                        await DependencyService.Get<ISavePhotosToAlbum>().SavePhotosWithFilePath(UrlImage);
                        _common.Toast("Đã lưu vào thiết bị.", 2000, 3);
                    }
                    else
                    {
                        
                        // The file name is the text after the last '/'. For a name with no dot,
                        // no MIME type is looked up.
                        string nameFile = UrlImage.Split('/').Last();
                        // The extension is taken as the part after the first dot, so "photo.jpg"
                        // gives "jpg".
                        var ss = nameFile.Contains(".") ? App._common.GetTypeMime(nameFile.Split('.')[1]) : null;
                        _common.ShowLoading("Đang tải ảnh");
                        string pathFile = App._common.GetPathFileBase64(nameFile,nameFile);
                        // If a file already exists at the target path, it is reported and left
                        // unchanged, so saving the same image twice does not download it again.
                        bool ecCheckExitsFile = File.Exists(pathFile);
                        if (ecCheckExitsFile == false)
                        {
                            try
                            {
                                string base64 = App._common.ConvertURLToBase64(UrlImage);
                                if (!string.IsNullOrEmpty(base64))
                                {
                                    // The base64 text is decoded back to raw bytes; a malformed
                                    // string throws FormatException and ends in the catch below.
                                    File.WriteAllBytes(pathFile, Convert.FromBase64String(base64));
                                    _common.Toast("Đã lưu vào thiết bị.", 2000, 3);
                                }
                                else
                                {
                                    _common.Toast("Tập tin đã tồn tại.", 2000, 3);
                                }
                            }
                            catch (Exception ec)
                            {
                                _common.Toast("Đường dẫn file Không tồn tại!", 2000, 3, "style", "background");
                                System.Console.WriteLine("open File Lỗi:" + ec);
                            }
                        }
                        else
                        {
                            _common.Toast("Tập tin đã tồn tại.", 2000, 3);
                        }

                        

                    }
                    // Runs after both platform branches and closes the loading indicator that the
                    // non-iOS branch opened.
                    _common.HideLoading();
                }
                IsBusy = false;
            }
        });
        /// <summary>
        /// The leading slash makes this an absolute Prism navigation, which replaces the navigation
        /// stack instead of pushing onto it. The "img" flag is fixed at "1" from this viewer and
        /// becomes imgFlag on the share screen.
        /// </summary>
        public Command ShareImage => new Command(async () =>
        {
            if (!IsBusy)
            {
                IsBusy = true;
                var param = new NavigationParameters();
                param.Add("myUrl", UrlImage);
                param.Add("img", "1");
                await NavigationService.NavigateAsync("/ChatSharedImageView", param);
                IsBusy = false;
            }
        });
        public ChatModalImageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
           
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("myUrl"))
            {
                UrlImage = parameters["myUrl"].ToString();
            }
        }

    }
}
