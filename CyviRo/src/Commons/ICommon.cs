using Plugin.Media.Abstractions;
using CyviRo.Interfaces;
using System.Threading.Tasks;


namespace CyviRo.Commons
{
    public interface ICommon
    {
        /// <summary>
        /// Resolves to the text of the button the user picked.
        /// </summary>
        Task<string> ActionSheet(string title, string cancelText, string detrustion, string[] buttons);
        string ConvertURLToBase64(string url);
        string GetPathFileBase64(string tenfile, string fileid);
        string GetTypeMime(string str);
        void ShowLoading(string message);
        void HideLoading();

        //Show thông báo
        void Toast(string message, int time, int viTri, string style = "", string background = "");
        //Encode Chuỗi UF8 sang Base64
        string EncodeTo64(string toEncode);
        //Decode Chuỗi Base64 sang Chuỗi UF8 
        string DecodeFrom64(string encodedData);
        //Alert thông báo
        void Alert(string title, string message, string cancelText);
        //Đưa đường dẩn file và tên file và Trả về filePath hoàn chỉnh
        string GetPathFile(string filename);
        //Mở file online pdf, jpge, png, mp4, exc ...
        void OpenFileDocument(string tenfile, string fileid, string url, bool isLinkOnline, string loai = null);
        //Loại bỏ những ký tự đặc biệt
        string RemoveUnicode(string str);
        //Kiểm tra tin nhắn để chuyển qua Trả lời tin nhắn
        string[] CheckIsReply(string message);
        string checkURL(string uriName);
        string GetIconGroup(string groupCode, long groupID);
        string TimeAgo(string dateTime);
        string GetTitleByImgFlag(string typeFile);
        /// <summary>
        /// Resolves to true only when the ok button is chosen.
        /// </summary>
        Task<bool> Confirm(string title, string message, string okText, string cancelText);
        string GetNameGroupCongViec(string groupCode);
        Task<bool> CheckPermissionStatusAsync(Permission permission);
        Task<MediaFile> TakePhoto();
        Task<MediaFile> PickPhoto();
        Task<MediaFile> TakeVideo();
        /// <summary>
        /// Takes the file contents, not a length, despite the parameter name.
        /// </summary>
        bool CheckFileSize(byte[] byteCount);
        /// <summary>
        /// Overload with no file name or id; the other overload takes those as well as the url.
        /// </summary>
        void OpenFileDocument(string url, string loai, bool isLinkOnline);
        string ReplaceImg(string url);
    }
}
