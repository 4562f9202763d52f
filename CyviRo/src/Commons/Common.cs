/*
 * Gathers app-wide helpers: page alerts, confirms and action sheets, loading overlays and toasts,
 * local caching and opening of downloaded documents, permission-gated camera and gallery flows,
 * and small string helpers. A document open builds a cache path with GetPathFile. It then fetches
 * the bytes either through ConvertURLToBase64 and GetImg for online links or through the API
 * otherwise, writes them to disk and passes the path to a platform document viewer. Platform
 * services come from the shared Dependency instance or from DependencyService. TimeAgo shares the
 * vi-VN culture field.
 */
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using CyviRo.HttpConnect;
using CyviRo.Interfaces;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using CyviRo.Models.Media;

namespace CyviRo.Commons
{
    public class Common : ICommon
    {
        /// <summary>
        /// Shared source of platform services, used by GetPathFile, GetPathFileBase64 and the first
        /// OpenFileDocument overload.
        /// </summary>
        private IDependency _dependency = new Dependency();
        /// <summary>
        /// Culture whose date rules TimeAgo uses when it parses its input string.
        /// </summary>
        System.Globalization.CultureInfo cul = System.Globalization.CultureInfo.GetCultureInfo("vi-VN");
        public void Alert(string title, string message, string cancelText)
        {
            // The returned task is not awaited, so Alert returns before the user closes the
            // dialog.
            Application.Current.MainPage.DisplayAlert(title, message, cancelText);
        }

        public void HideLoading()
        {
            UserDialogs.Instance.HideLoading();
        }

        public void ShowLoading(string message)
        {
            UserDialogs.Instance.ShowLoading(message, MaskType.None);
        }

        public void Toast(string message, int time, int viTri,string style = "", string background = "")
        {
            
            // The style passed in is only tested for emptiness: empty becomes "success" and any
            // other text becomes "warning".
            style = string.IsNullOrEmpty(style) == true ? "success" : "warning";
            // In the same way, an empty background gives "#05c46b" and any non-empty value gives
            // "#242729", whatever colour was passed.
            background = string.IsNullOrEmpty(background) == true ? "#05c46b": "#242729";
            DependencyService.Get<IMessageToast>().ShowToast(message,time,viTri,style,background);
        }

        public string EncodeTo64(string toEncode)
        {
            // Uses ASCII, so characters outside 0–127 are encoded as '?' before Base64;
            // DecodeFrom64 reverses only ASCII text exactly.
            byte[] toEncodeAsBytes = System.Text.ASCIIEncoding.ASCII.GetBytes(toEncode);
            string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
            return returnValue;
        }

        public string DecodeFrom64(string encodedData)
        {
            // Throws FormatException if the input is not valid Base64; nothing here catches it.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
            string returnValue = System.Text.ASCIIEncoding.ASCII.GetString(encodedDataAsBytes);
            return returnValue;
        }

        /// <summary>
        /// Returns a path inside the filedataGarmeto picture folder, creating the folder first;
        /// null if the folder cannot be made.
        /// </summary>
        public string GetPathFile(string filename)
        {
            try
            {
                // The folder path comes from the platform service for the given folder name; any
                // failure, including in Directory.CreateDirectory, falls to the catch and yields
                // null.
                string directory = _dependency.CreateDirectory().PictureDirectoryPath("filedataGarmeto");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                return System.IO.Path.Combine(directory, filename);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; every error is handled in the catch,
        /// which shows a toast and hides the loading overlay.
        /// </summary>
        public async void OpenFileDocument(string tenfile,string fileid, string url, bool isLinkOnline, string loai = null)
        {
            try
            {
                ShowLoading("Đang tải tập tin");

                // The cache name is loai plus "_" plus file id plus "_" plus file name, so a second
                // open of the same file reuses the local copy and skips the download.
                string filename = loai + "_" + fileid + "_" + tenfile;
                // If GetPathFile returns null, File.Exists is false and the later WriteAllBytes
                // throws, which ends in the catch toast.
                string filedir = GetPathFile(filename);
                string fbase64;
                if (!File.Exists(filedir))
                {
                    if (isLinkOnline)
                        fbase64 = await Task.Run(() => ConvertURLToBase64(url));
                    else
                        fbase64 = System.Convert.ToBase64String((await App._connectAPI.downloadFile(fileid, loai)).bytes);

                    // Both an empty result and the literal text "null" count as a failed download,
                    // so no file is written and no viewer opens.
                    if (!string.IsNullOrEmpty(fbase64) && fbase64 != "null")
                    {
                        File.WriteAllBytes(filedir, System.Convert.FromBase64String(fbase64));
                        // The viewer is optional; if DocumentViewer() returns null the file is
                        // still saved but nothing is shown.
                        _dependency.DocumentViewer()?.ShowDocumentFile(filedir);
                    }
                    else
                        Toast("Tải không thành công", 2000, 3);

                }
                else
                    _dependency.DocumentViewer()?.ShowDocumentFile(filedir);

                // Reached on every non-throwing path (success, failed download and cached file),
                // so the overlay is always cleared.
                HideLoading();
            }
            catch (Exception ex)
            {
                Toast("Đường dẫn file Không tồn tại!", 2000, 3);
                HideLoading();
            }
        }

        public async void OpenFileDocument(string url,string loai, bool isLinkOnline)
        {
            // This local variable hides the class field and holds the document viewer directly.
            var _dependency = DependencyService.Get<IDocumentViewer>();
            ConnectServices _connectServices = new ConnectServices();
            try
            {
                ShowLoading("Đang tải tập tin");

                // The Uri constructor throws on a relative or malformed URL, which leads to the
                // catch toast.
                Uri uri = new Uri(url);
                string extension = System.IO.Path.GetExtension(uri.AbsoluteUri);
                // The name is loai, an underscore, a millisecond timestamp and the URL's
                // extension. For example, loai "vb" and ".../a.pdf" give
                // "vb_20240101120000123.pdf", so each call normally downloads again instead of
                // reusing a cached copy.
                string filename = loai + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + extension;
                string filedir = GetPathFile(filename);
                string fbase64;

                if (!File.Exists(filedir))
                {
                    if (isLinkOnline)
                        fbase64 = await Task.Run(() => ConvertURLToBase64(url));
                    else
                        fbase64 = await _connectServices.DownloadFileBase64(url);

                    if (!string.IsNullOrEmpty(fbase64) && fbase64 != "null")
                    {
                        File.WriteAllBytes(filedir, System.Convert.FromBase64String(fbase64));
                        _dependency?.ShowDocumentFile(filedir);
                    }
                    else
                        Toast("Tải không thành công", 2000, 2);

                }
                else
                    _dependency?.ShowDocumentFile(filedir);

                HideLoading();
            }
            catch (Exception ex)
            {
                Toast("Đường dẫn file Không tồn tại!", 2000, 3);
                HideLoading();
            }
        }

        public string ConvertURLToBase64(string url)
        {
            try
            {
                // "profile.png" and empty input are returned unchanged with no network call; a
                // null url returns null.
                if (url == "profile.png" || string.IsNullOrEmpty(url))
                {
                    return url;
                }
                var sb = new StringBuilder();

                byte[] bytes = GetImg(url);
                if (bytes != null)
                {
                    // Any failure in GetImg gives null bytes, so this method returns null instead
                    // of throwing.
                    sb.Append(System.Convert.ToBase64String(bytes, 0, bytes.Length));
                    return sb != null ? string.Format(sb.ToString()) : null;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private byte[] GetImg(string url)
        {
            Stream stream = null;
            try
            {
                // Synchronous request; ConvertURLToBase64 is called through Task.Run by
                // OpenFileDocument so the UI thread is not blocked.
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                stream = response.GetResponseStream();
                byte[] bytes;
                using (BinaryReader br = new BinaryReader(stream))
                {
                    // A known Content-Length lets the reader read exactly that many bytes; -1
                    // (length unknown) falls to copying the whole stream into memory.
                    int len = (int)(response.ContentLength);
                    if (len >= 0)
                        bytes = br.ReadBytes(len);
                    else
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            stream.CopyTo(ms);
                            bytes = ms.ToArray();
                        }
                    }
                    br.Close();
                }
                stream.Close();
                response.Close();
                return bytes;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string RemoveUnicode(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // FormD splits each accented letter into a base letter plus combining marks, and
                // this regex removes those marks.
                Regex regex = new Regex(@"\p{IsCombiningDiacriticalMarks}+");
                string temp = text.Normalize(NormalizationForm.FormD);
                // Đ and đ are separate letters that do not decompose, so they are mapped by hand;
                // "Đồng" becomes "Dong". Null or empty input gives "".
                return regex.Replace(temp, String.Empty).Replace('\u0111', 'd').Replace('\u0110', 'D');
            }
            return "";

        }

        public string[] CheckIsReply(string message)
        {
            // Splits on the ☹ character, so "a☹b" gives ["a","b"]; a message without it gives a
            // one-item array and null gives null.
            return message?.Split('☹');
        }

        public string checkURL(string uriName)
        {
            string ret = "";
            Uri uriResult;
            // Only absolute http or https URLs pass this check; other schemes and bare host names
            // go on to the regex.
            bool result = Uri.TryCreate(uriName, UriKind.Absolute, out uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);

            if (result)
            {
                return uriName;
            }
            else
            {
                // Accepts a host ending in one of the listed top-level domains, with an optional
                // port and path.
                Regex rx = new Regex(@"^(www.|[a-zA-Z].)[a-zA-Z0-9\-\.]+\.(com|edu|gov|mil|net|org|biz|info|name|museum|us|ca|uk)(\:[0-9]+)*(/($|[a-zA-Z0-9\.\,\;\?\'\\\+&amp;%\$#\=~_\-]+))*$",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

                // Find matches.
                if (rx.IsMatch(uriName))
                {
                    return "http://" + uriName;
                }
                else
                    return ret;
            }
        }

        public string GetIconGroup(string groupCode, long groupID)
        {
            switch (groupCode)
            {
                case "3":
                    return "congviec.png";

                case "2":
                    // Group code "2" with groupID -1 selects a separate all-users icon; other ids
                    // get the normal group icon.
                    if (groupID == -1)
                        return "GroupAllUsers.png";
                    else
                        return "group.png";

                case "4":
                    return "hoso.png";
                case "6":
                    return "vptt.png";

                default:
                    return "";
            }
        }

        public string TimeAgo(string dateTime)
        {
            try
            {
                DateTime theDate = DateTime.Parse(dateTime,cul);

                string result = string.Empty;
                var timeSpan = DateTime.Now.Subtract(theDate);

                // Buckets are checked from smallest up. A time within 60 seconds, or a future time
                // since its span is negative, gives "1 phút"; 90 minutes gives Hours 1; 45 days
                // gives 45/30 = 1 month; 800 days gives 800/365 = 2 years.
                if (timeSpan <= TimeSpan.FromSeconds(60))
                    result = "1 phút";
                else if (timeSpan <= TimeSpan.FromMinutes(60))
                    result = $"{timeSpan.Minutes} phút";
                else if (timeSpan <= TimeSpan.FromHours(24))
                    result = $"{timeSpan.Hours} giờ";
                else if (timeSpan <= TimeSpan.FromDays(30))
                    result = $"{timeSpan.Days} ngày";
                else if (timeSpan <= TimeSpan.FromDays(365))
                    result = timeSpan.Days > 30 ? $"{timeSpan.Days / 30} tháng" : "1 tháng";
                else
                    result = timeSpan.Days > 365 ? $"{timeSpan.Days / 365} năm" : "1 năm";

                return result;
            }
            catch (Exception ex)
            {
                // A parse failure pauses an attached debugger, then returns null.
                Debugger.Break();
                return null;
            }
        }

        public string GetTitleByImgFlag(string typeFile)
        {
            switch (typeFile)
            {
                case "1":
                    return "Đã gửi 1 ảnh";

                case "2":
                    return "Đã gửi 1 video";

                case "4":
                    return "Đã gửi 1 tập tin";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns true when the OK button is chosen and false for cancel.
        /// </summary>
        public async Task<bool> Confirm(string title, string message, string okText, string cancelText)
        {
            return await Application.Current.MainPage.DisplayAlert(title, message, okText, cancelText);
        }

        public string GetNameGroupCongViec(string groupCode)
        {
            switch (groupCode)
            {
                case "3":
                    return "Trao đổi công việc";

                case "4":
                    return "Trao đổi hồ sơ";
                case "6":
                    return "Trao đổi văn bản";

                default:
                    return "";
            }
        }

        public async Task<bool> CheckPermissionStatusAsync(Permission permission)
        {
            var _dependency = DependencyService.Get<IPermissions>();
            PermissionStatus status = await _dependency.CheckPermissionStatusAsync(permission);

            if (status == PermissionStatus.Granted)
                return true;

            // For Denied the user is asked to open settings. Cancel returns false, but agreeing
            // opens settings and still falls through to return true.
            if (status == PermissionStatus.Denied)
            {
                var confirm = await Confirm("Quyền của ứng dụng", "Vui lòng bạn bật quyền cho ứng dụng!", "Đồng ý", "Đóng");
                if (confirm)
                {
                    _dependency.OpenAppSettings();
                }
                else
                    return false;
            }

            else if (status == PermissionStatus.Unknown || status == PermissionStatus.Restricted || status == PermissionStatus.Disabled)
            {
                // The outcome of the request is not read, so these statuses also end with true.
                await _dependency.RequestPermissionsAsync(permission);
            }

            return true;
        }

        public async Task<MediaFile> TakePhoto()
        {
            try
            {
                // On Android the runtime permission is checked first. Other platforms instead
                // initialise the media plugin and check camera support.
                if (Device.RuntimePlatform == "Android")
                {
                    if (!await CheckPermissionStatusAsync(Permission.Camera))
                        return null;
                }
                else
                {
                    await CrossMedia.Current.Initialize();
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        return null;
                }
                // Saves a full-size rear-camera JPEG with quality 20 to the "VPTT" folder and the
                // album, named with a millisecond timestamp; a cancelled capture returns null.
                var file = await CrossMedia.Current.TakePhotoAsync(
                 new StoreCameraMediaOptions
                 {
                     Directory = "VPTT",
                     Name = "Photo_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg",
                     CompressionQuality = 20,
                     SaveToAlbum = true,
                     PhotoSize = PhotoSize.Full,
                     DefaultCamera = CameraDevice.Rear,
                 });
                if (file != null)
                    return file;
                return null;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return null;
            }
        }

        public async Task<MediaFile> PickPhoto()
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    if (!await CheckPermissionStatusAsync(Permission.Photos))
                        return null;
                }
                else
                {
                    await CrossMedia.Current.Initialize();
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                        return null;
                }

                // Medium size and quality 20 shrink picked photos; a cancelled pick returns null.
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions() { CompressionQuality = 20, PhotoSize = PhotoSize.Medium });
                if (file != null)
                    return file;

                return null;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return null;
            }
        }

        public async Task<IList<MediaFile_Custom>> SelectMultiFile(string loaiFile, long maxSize)
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    if (!await CheckPermissionStatusAsync(Permission.Photos))
                        return null;
                }
                else
                {
                    await CrossMedia.Current.Initialize();
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                        return null;
                }
                // An empty selection is returned as null, so callers only need to test for null.
                var files = await App._dependency.MultiMediaPickerService().PickPhotosAsync(false);
                if (files != null && files.Count > 0)
                    return files;

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<MediaFile> TakeVideo()
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // The permission result is not used here, so capture goes on whatever the
                    // status is.
                    await CheckPermissionStatusAsync(Permission.Camera);
                }
                else
                {
                    await CrossMedia.Current.Initialize();
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                        return null;
                    }
                }
                // Asks for a rear-camera MP4 with a 10-second desired length and a timestamped
                // name.
                var file = await CrossMedia.Current.TakeVideoAsync(
                       new StoreVideoOptions
                       {
                           Name = "Video_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".mp4",
                           DesiredLength = new System.TimeSpan(0, 0, 0, 10),
                           DefaultCamera = CameraDevice.Rear,
                       });
                if (file != null)
                        return file;
                return null;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return null;
            }
        }

        public bool CheckFileSize(byte[] byteCount)
        {
            // Arrays over 30,000,000 bytes are rejected; a null array throws
            // NullReferenceException.
            if (byteCount.Length > 30000000)
            {
                return false;
            }
            return true;
        }

        public string GetTypeMime(string str)
        {
            // Matching is exact and case-sensitive on the bare extension, so "PDF" or ".pdf"
            // return "".
            string ret = "";
            if (str == "docx")
                ret = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            if (str == "xml")
                ret = "application/xml";
            if (str == "pdf")
                ret = "application/pdf";
            if (str == "doc")
                ret = "application/msword";
            if (str == "xlsx")
                ret = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            if (str == "xlsb")
                ret = "application/vnd.ms-excel.sheet.binary.macroenabled.12";
            if (str == "xltx")
                ret = "application/vnd.openxmlformats-officedocument.spreadsheetml.template";
            if (str == "ppt")
                ret = "application/vnd.ms-powerpoint";
            if (str == "xls")
                ret = "application/vnd.ms-excel";
            if (str == "txt")
                ret = "text/plain";
            if (str == "mp3")
                ret = "audio/mp3";
            if (str == "mp4")
                ret = "video/mp4";
            return ret;
        }

        public string GetPathFileBase64(string tenfile,string fileid)
        {
            try
            {
                // The returned path is the DCIM folder given by the platform service combined with
                // fileid; any failure returns null.
                string directory = _dependency.CreateDirectory().DirectoryPath("DCIM");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                string filename = fileid;
                return System.IO.Path.Combine(directory, filename);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<string> ActionSheet(string title, string cancelText, string detrustion, string[] buttons)
        {
            // Returns the text of the chosen button.
            return await Application.Current.MainPage.DisplayActionSheet(title, cancelText, detrustion, buttons);
        }

        public string ReplaceImg(string url)
        {
            // Removes every "~", so "~/img/a.png" becomes "/img/a.png"; null or empty input gives
            // null.
            if (!string.IsNullOrEmpty(url))
                return url.Replace("~", "");
            return null;
        }
    }
}
