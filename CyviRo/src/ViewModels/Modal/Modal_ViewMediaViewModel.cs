/*
 * Shows a list of attachment URLs passed in by navigation, lets the user page through them, and
 * lets the user save, open or share the current one. On a new navigation carrying "ImgURL",
 * OnNavigatedTo builds an ArrayImage for each non-null URL on a background task, classifies each
 * by extension, makes a thumbnail for ".mp4" files and adds each item to ArrImage on the main
 * thread. It then stores the URL count and sets Pos from "Pos", which rebuilds Title. SavePhoto
 * and ShareImage read the item at Pos. Every command returns early while IsBusy is set, so
 * overlapping taps are ignored.
 */
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.AppModel;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using CyviRo.Commons;
using CyviRo.Interfaces;
using CyviRo.Models;
using CyviRo.ViewModels;
using CyviRo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Modal
{
    public class Modal_ViewMediaViewModel : ViewModelBase
    {
        ObservableCollection<ArrayImage> _arrImage;
        /// <summary>
        /// Number of URLs received, null entries included. It must be set before Pos, because the
        /// Pos setter builds Title from it.
        /// </summary>
        int count;
        int _pos;
		private ICommon _common;
		public ObservableCollection<ArrayImage> ArrImage
        {
            get { return _arrImage; }
            set
            {
                SetProperty(ref _arrImage, value);
            }
        }
        public int Pos
        {
            get { return _pos; }
            set
            {
                SetProperty(ref _pos, value);
                // Pos is zero-based but shown one-based, so Pos 0 with count 3 gives a title
                // ending "1/3".
                Title = "Đính kèm " + (_pos + 1) + "/" + count + "";
            }
        }

        public Command ThoatCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    await NavigationService.GoBackAsync();
                    IsBusy = false;
                });
            }
        }

        public Modal_ViewMediaViewModel(INavigationService navigationService, ICommon common)
            : base(navigationService)
        {
			ArrImage = new ObservableCollection<ArrayImage>();
			_common = common;
		}

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Only a New navigation loads items, so returning here from the share page does
                // not add the same items again.
                if (parameters.GetNavigationMode() == NavigationMode.New && parameters.ContainsKey("ImgURL"))
                {
					_common.ShowLoading("Đang xử lý");

					// A value that is not a List<string> throws here and is handled by the catch
					// below.
					var objcam = (List<string>)parameters["ImgURL"];
                    // URI parsing and thumbnail generation run off the UI thread. Each add is
                    // posted back with BeginInvokeOnMainThread because ArrImage is the bound
                    // collection.
                    var a = Task.Run(() =>
                    {
                        for (int i = 0; i < objcam.Count(); i++)
                        {
                            if (objcam[i] != null)
                            {

                                // IDs are one-based, and single quotes are trimmed from both ends
                                // of the stored URL, and the type and thumbnail are worked out
                                // from the trimmed string.
                                string url = objcam[i].Trim(new char[] { '\'' });
                                // IDs come from the list index, so a null entry leaves a gap in
                                // the IDs.
                                ArrayImage arr = new ArrayImage { ID = i + 1, ImageURL = url, LoaiFile = GetLoaiFile(url), VideoThumb = GetVideoThumb(url) };
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ArrImage.Add(arr);
                                });
                            }
                        }
                    });
                    // Awaiting the task rethrows any exception from it, such as a URL that new Uri
                    // rejects, into the catch below.
                    await Task.WhenAll(a);
                    count = objcam.Count();
                    // "Pos" must be present and boxed as an int, or the cast throws into the
                    // catch.
                    Pos = (int)parameters["Pos"];

					_common.HideLoading();
				}
			}
            catch (Exception)
			{
                // Any exception here still hides the loading indicator.
                _common.HideLoading();
                _common.Toast("Đường dẫn file Không tồn tại!", 2000, 2, "style", "background");
                Debugger.Break();
            }

        }

        /// <summary>
        /// Classifies by extension, ignoring case: image extensions give "1", ".mp4" gives "2" and
        /// anything else gives "3". A URL such as "a.jpg?x=1" yields the extension ".jpg?x=1" and
        /// so gives "3". A relative or malformed URL makes new Uri throw.
        /// </summary>
        private string GetLoaiFile(string url)
        {
            Uri myUri = new Uri(url);
            string ex = Path.GetExtension(myUri.OriginalString);
            switch (ex.ToLower())
            {
                case ".jpg":
                case ".jpeg":
                case ".heic":
                case ".png":
                    return "1";
                case ".mp4":
                    return "2";
                default:
                    return "3";
            }
        }

        /// <summary>
        /// The extension check is case-sensitive, so only an exact ".mp4" asks the platform
        /// thumbnail service for an image, passing 1 as its second argument. Any other file gets
        /// null.
        /// </summary>
        private ImageSource GetVideoThumb(string url)
        {
            Uri myUri = new Uri(url);
            string ex = Path.GetExtension(myUri.OriginalString);
            if (ex.Equals(".mp4"))
            {
                return DependencyService.Get<IThumbnailVideo>().GenerateThumbImage(url.ToString(), 1);
            }
            else
                return null;
        }

		/// <summary>
		/// The URL arrives as the command parameter. The call is synchronous, so IsBusy is cleared
		/// as soon as it returns.
		/// </summary>
		public Command XemFileCommand
		{
			get
			{
				return new Command<string>(url =>
				{
					if (IsBusy)
						return;
					IsBusy = true;

					if (!string.IsNullOrEmpty(url))
					{
						App._common.OpenFileDocument(url, "ModalSlide", true);
					}
					else
					{
						App._common.Toast("Đường dẫn file Không tồn tại!", 2000, 2, "style", "background");
					}

					IsBusy = false;
				});
			}
		}
		/// <summary>
		/// Saves the item at Pos. On iOS the URL goes to the platform album service. Elsewhere the
		/// file is fetched as base64 and written to a local path, unless a file already exists
		/// there.
		/// </summary>
		public Command SavePhoto
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy == false)
                    {
                        IsBusy = true;
                        string myUri = ArrImage.ElementAt(Pos).ImageURL;
                        if (!string.IsNullOrEmpty(myUri))
                        {
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                               await DependencyService.Get<ISavePhotosToAlbum>().SavePhotosWithFilePath(myUri);
                                _common.Toast("Đã lưu vào thiết bị.", 2000, 3, "", "");
                            }
                            else
                            {
                                string filename = myUri.Split('/').Last();
                                if (filename.Contains("."))
                                    App._common.GetTypeMime(filename.Split('.')[1]);
                                _common.ShowLoading("Đang tải ảnh");
                                string path = App._common.GetPathFileBase64(filename, filename);
                             
                                // When a file already exists at the path, nothing is downloaded
                                // and only a toast is shown.
                                if (!File.Exists(path))
                                {
                                    try
                                    {
                                        string base64 = App._common.ConvertURLToBase64(myUri);
                                        if (!string.IsNullOrEmpty(base64))
                                        {
                                            File.WriteAllBytes(path, Convert.FromBase64String(base64));
                                            _common.Toast("Đã lưu vào thiết bị.", 2000, 3, "", "");
                                        }
                                        else
                                        {
                                            _common.Toast("Tập tin đã tồn tại.", 2000, 3, "", "");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        _common.Toast("Đường dẫn file Không tồn tại!", 2000, 3, "style", "background");
                                        // Download and decode errors are caught here, so IsBusy is
                                        // still cleared below.
                                        Console.WriteLine("open File Lỗi:" + ex);
                                    }
                                }
                                else
                                {
                                    _common.Toast("Tập tin đã tồn tại.", 2000, 3, "", "");
                                }
                            }
                            // Runs for both platform branches once the URL is non-empty.
                            _common.HideLoading();
                        }
                        IsBusy = false;
                    }
                });

            }
        }
        /// <summary>
        /// Opens the share page for the item at Pos.
        /// </summary>
        public Command ShareImage
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    string myUri = ArrImage?.ElementAt(Pos)?.ImageURL;
                    // The type is "2" only when the text after the last dot is exactly "mp4", so
                    // "clip.mp4" gives "2" and "photo.jpg" gives "1".
                    string img = myUri?.Split('.')?.Last() == "mp4" ? "2" : "1";

                    IsBusy = true;
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("myUrl", myUri);
                    parameters.Add("img", img);

                    // In Prism, a leading slash makes this an absolute navigation that replaces
                    // the navigation stack.
                    await NavigationService.NavigateAsync(new Uri("/ChatSharedImageView", UriKind.Relative), parameters);

                    IsBusy = false;
                });
            }
        }
    }
}
