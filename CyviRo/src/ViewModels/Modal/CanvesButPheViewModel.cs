/*
 * Uploads the file at a local path given as the command parameter and hands its returned path back
 * to the previous page. GopageUp sends the file with the "butphe_" prefix. Only on a non-empty
 * result does it navigate back with the URL and show a toast. On an empty result nothing happens
 * and the page stays open.
 */
using PanCardView;
using Prism.AppModel;
using System;
using System.Timers;
using FFImageLoading.Forms;
using Prism.Navigation;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.ViewModels.Modal
{
    class CanvesButPheViewModel: ViewModelBase
    {
        
        public Command GopageUp
        {
            get
            {
                return new Command<string>(async (path) =>
                {
                    string avatar = await App._connectAPI.UploadFile(path, "butphe_");
                    if (!string.IsNullOrEmpty(avatar))
                    {
                        // Every tilde is removed from the returned path before it is passed back
                        // as Url_ImageButPhe.
                        string url = avatar.Replace("~", "");
                        var navigationParams = new NavigationParameters();
                        navigationParams.Add("Url_ImageButPhe", url);
                        await NavigationService.GoBackAsync(navigationParams);
                        App._common.Toast("Lưu chữ ký thành công", 2000, 3);
                    }
                });
            }
        }

        public CanvesButPheViewModel(INavigationService navigationService) :base(navigationService)
        {
           
        }
    }
}
