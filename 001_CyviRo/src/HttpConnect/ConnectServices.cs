using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.DashBoard.ChiDao;
using CyviRo.Models.Member;
using Newtonsoft.Json;

namespace CyviRo.HttpConnect
{
    /// <summary>
    /// Client of the office's API (stubs/ApiServer stands in for it). The server's address is the
    /// environment variable CYVIRO_API_URL, default http://127.0.0.1:5080/, read when an instance
    /// is made. Endpoints are Url_Web + "/api/" + the member's name; bodies are JSON.
    /// No member throws: a failed call gives null, -1, false or "" as its type suggests.
    /// </summary>
    public class ConnectServices
    {
        private static readonly HttpService _http = new HttpService();

        public ConnectServices()
        {
            string url = Environment.GetEnvironmentVariable("CYVIRO_API_URL");
            Url_Web = (string.IsNullOrWhiteSpace(url) ? "http://127.0.0.1:5080/" : url.Trim()).TrimEnd('/');
        }

        /// <summary>
        /// The server's web root without a trailing slash; stored files are under Url_Web + "/Uploads/".
        /// </summary>
        public string Url_Web { get; }

        /// <summary>
        /// Push sender (project) id, handed to the platform to get this device's token.
        /// </summary>
        public string senderID { get; } = "cyviro-office";

        #region -- login / account --
        /// <summary>
        /// Both arguments are base64 of "IXVITEC_" + the plain text.
        /// </summary>
        public Task<CheckLoginObj> CheckLogin(string userName, string password)
            => Post<CheckLoginObj>("CheckLogin", null, "username", userName, "password", password);

        /// <summary>
        /// 0: profile never completed, 1: this device is not activated, 2: ready.
        /// </summary>
        public Task<int> userSetting(string userID, string token)
            => Get("userSetting", -1, "userID", userID, "token", token);

        public Task<bool> CheckMatKhauConHan(string userID)
            => Get("CheckMatKhauConHan", false, "userID", userID);

        public Task<int> guiMaXacNhan(long userID, string soDienThoai, string email)
            => Post("guiMaXacNhan", -1, "userID", userID.ToString(), "soDienThoai", soDienThoai, "email", email);

        public Task<int> KichHoatCode(long userID, string code)
            => Post("KichHoatCode", -1, "userID", userID.ToString(), "code", code);

        public Task<int> updateUserSetting(long userID, string token)
            => Post("updateUserSetting", -1, "userID", userID.ToString(), "token", token);

        public Task<int> InsertToken(long userID, long donViID, string token)
            => Post("InsertToken", -1, "userID", userID.ToString(), "donviID", donViID.ToString(), "token", token);

        /// <summary>
        /// Called without await on logout.
        /// </summary>
        public Task<int> RemoveUserOnline(int userID, int donViID, string token)
            => Post("RemoveUserOnline", -1, "userID", userID.ToString(), "donviID", donViID.ToString(), "token", token);

        /// <summary>
        /// All three arguments are base64 of the plain text.
        /// </summary>
        public Task<bool> DoiMatKhau(string userName, string matKhauCu, string matKhauMoi)
            => Post("DoiMatKhau", false, "userName", userName, "matKhauCu", matKhauCu, "matKhauMoi", matKhauMoi);

        public Task<int> LuuLichSuDoiMatKhau(string userID)
            => Post("LuuLichSuDoiMatKhau", -1, "userID", userID);

        /// <summary>
        /// Updates the signed-in user; urlAvatar is "" or an absolute Url_Web + "/Uploads/..." address.
        /// </summary>
        public Task<int> CapNhatThongTinUser(string fullName, string email, string soDienThoai, string chucVuID, string phongBanID, string urlAvatar)
            => Post("CapNhatThongTinUser", -1, "fullName", fullName, "email", email, "soDienThoai", soDienThoai,
                "chucVuID", chucVuID, "phongBanID", phongBanID, "urlAvatar", urlAvatar);

        public Task<int> LuuLichSuDoiThongTinCaNhan(string userID)
            => Post("LuuLichSuDoiThongTinCaNhan", -1, "userID", userID);
        #endregion

        #region -- contacts --
        /// <summary>
        /// Every user of the signed-in user's unit, the user included.
        /// </summary>
        public Task<List<DanhBaObject>> DownLoadDanhBa()
            => Get<List<DanhBaObject>>("DownLoadDanhBa", null);

        public Task<List<ListChucVu>> GetListChucVu(string loaiDanhMuc = "DM_CHUCVU", string donViID = null, string userID = null)
            => Get<List<ListChucVu>>("GetListChucVu", null, "loaiDanhMuc", loaiDanhMuc, "donviID", donViID, "userID", userID);
        #endregion

        #region -- chat --
        /// <summary>
        /// Downloads the user's conversations (one row per group) and upserts them into the local
        /// history table. Called without await; returns the number of rows saved, or -1.
        /// </summary>
        public async Task<int> GetAllMessage(int userID, int donViID)
        {
            try
            {
                var rows = await Get<List<LichSuModel>>("GetAllMessage", null, "userID", userID.ToString(), "donviID", donViID.ToString());
                if (rows == null || App._historySQLite == null)
                    return -1;
                foreach (var row in rows)
                {
                    // Metatitles is what the history search matches, without diacritics.
                    row.Metatitles = App._common?.RemoveUnicode(string.IsNullOrEmpty(row.FullName) ? row.groupName : row.FullName) ?? "";
                    // The list binds Avatar as an image source: "~/..." becomes an address here.
                    if (row.Avatar != null && row.Avatar.StartsWith("~"))
                        row.Avatar = Url_Web + row.Avatar.Substring(1);
                    await App._historySQLite.DeleteByGroupId(row.groupId);
                    await App._historySQLite.SaveOneItemAsync(row);
                }
                return rows.Count;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        #endregion

        #region -- files --
        /// <summary>
        /// Uploads a file as prefix + timestamp + its extension. Returns the stored path
        /// ("/Uploads/..."); for a video, the raw JSON string with its quotes, as those callers
        /// strip them. null on failure.
        /// </summary>
        public async Task<string> UploadFile(string filePath, string prefix, bool isVideo = false)
        {
            try
            {
                string name = prefix + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(filePath);
                string body = await _http.PostUploadFileAsync(Url_Web + "/api/UploadFile?prefix=" + Uri.EscapeDataString(prefix ?? ""), filePath, name);
                if (string.IsNullOrEmpty(body) || !body.StartsWith("\""))
                    return null;
                return isVideo ? body : JsonConvert.DeserializeObject<string>(body);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An attachment by its id; loai is the module ("QLVB"). null when it does not exist.
        /// </summary>
        public Task<GetImageDownload> downloadFile(string fileID, string loai)
            => Get<GetImageDownload>("downloadFile", null, "fileID", fileID, "loai", loai);

        /// <summary>
        /// A stored file by its address, as base64; null when it does not exist.
        /// </summary>
        public Task<string> DownloadFileBase64(string url)
            => Get<string>("DownloadFileBase64", null, "url", url);
        #endregion

        #region -- dashboard, statistics and reminders --
        #endregion

        #region -- documents --
        #endregion

        #region -- annotations and forwarding --
        #endregion

        #region -- directives --
        /// <summary>
        /// The user's open directive steps (dashboard tile "CD"), no paging.
        /// </summary>
        public Task<List<ThongKeChiDaoModel>> TK_getListThongKeChiDao(string userID)
            => Get<List<ThongKeChiDaoModel>>("TK_getListThongKeChiDao", null, "userID", userID);

        /// <summary>
        /// An incoming document with all its processing steps; vanban null when it is unknown.
        /// </summary>
        public Task<ChiTietVanBan_ChiDao_Model> getDetail_ButPheVanBan(string vanBanDenID)
            => Get<ChiTietVanBan_ChiDao_Model>("getDetail_ButPheVanBan", null, "vanBanDenID", vanBanDenID);

        /// <summary>
        /// The work chat group of a document or directive (groupCode "1", "4", "5"), made when missing.
        /// </summary>
        public Task<resultDanhSachNhom> CheckGroupCongViec(string groupName, string groupCode, long ID, int userID, int donViID)
            => Post<resultDanhSachNhom>("CheckGroupCongViec", null, "groupName", groupName, "groupCode", groupCode, "ID", ID.ToString(),
                "userID", userID.ToString(), "donviID", donViID.ToString());

        /// <summary>
        /// Directives the user gave or was given, created in [tuNgay, denNgay]; pages of 10 from 1.
        /// </summary>
        public Task<List<ChiDao_ListApp_Model>> listChiDaoInsApp(DateTime? tuNgay, DateTime? denNgay, string donViThucHienID, string nguoiThucHienID, int pageIndex)
            => Get<List<ChiDao_ListApp_Model>>("listChiDaoInsApp", null, "tuNgay", tuNgay?.ToString("yyyy-MM-dd"), "denNgay", denNgay?.ToString("yyyy-MM-dd"),
                "donViThucHienID", donViThucHienID, "nguoiThucHienID", nguoiThucHienID, "pageIndex", pageIndex.ToString(), "pageSize", "10");

        /// <summary>
        /// A pick list: "DM_DonViThucHien" (the unit's departments), "NguoiThucHienByDonVi" (its users).
        /// </summary>
        public Task<List<DanhMuc_Lst>> getListDanhMuc(string loaiDanhMuc, string donViID, string userID)
            => Get<List<DanhMuc_Lst>>("getListDanhMuc", null, "loaiDanhMuc", loaiDanhMuc, "donviID", donViID, "userID", userID);

        public Task<ChiDao_Deltail_Model> Get_ChiDaoDetail(string chiDaoID)
            => Get<ChiDao_Deltail_Model>("Get_ChiDaoDetail", null, "chiDaoID", chiDaoID);

        /// <summary>
        /// hanXuLy is "HH:mm MM/dd/yyyy". The new ChiDaoID, or -1.
        /// </summary>
        public Task<long> ThemMoiChiDao(string noiDung, string hanXuLy, string donViThucHienID, string nguoiThucHienID)
            => Post("ThemMoiChiDao", -1L, "noiDung", noiDung, "hanXuLy", hanXuLy, "donViThucHienID", donViThucHienID, "nguoiThucHienID", nguoiThucHienID);

        public Task<int> SuaChiDao(string chiDaoID, string noiDung, string hanXuLy, string donViThucHienID, string nguoiThucHienID)
            => Post("SuaChiDao", -1, "chiDaoID", chiDaoID, "noiDung", noiDung, "hanXuLy", hanXuLy, "donViThucHienID", donViThucHienID,
                "nguoiThucHienID", nguoiThucHienID);

        public Task<int> XoaChiDao(string chiDaoID)
            => Post("XoaChiDao", -1, "chiDaoID", chiDaoID);
        #endregion

        #region -- work schedule --
        #endregion

        #region -- important tasks, reports and search --
        #endregion

        #region -- transport --
        private Task<T> Get<T>(string action, T failure, params string[] args) => Send(false, action, failure, args);

        private Task<T> Post<T>(string action, T failure, params string[] args) => Send(true, action, failure, args);

        /// <summary>
        /// args are name/value pairs. The signed-in user's context (userID, donviID, phongBanID,
        /// phanQuyen, userName) goes with every request unless the caller gives a value for it.
        /// </summary>
        private async Task<T> Send<T>(bool post, string action, T failure, string[] args)
        {
            try
            {
                var data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i + 1 < args.Length; i += 2)
                    data[args[i]] = args[i + 1];
                var s = App._appSetting;
                if (s != null)
                {
                    var context = new[] { "userID", s.UserID.ToString(), "donviID", s.DonViID.ToString(), "phongBanID", s.PhongBanID,
                        "phanQuyen", s.PhanQuyen, "userName", s.UserName };
                    for (int i = 0; i < context.Length; i += 2)
                        if (!data.TryGetValue(context[i], out string given) || given == null)
                            data[context[i]] = context[i + 1];
                }

                string url = Url_Web + "/api/" + action;
                HttpResponse res = post
                    ? await _http.PostAsync(url, data)
                    : await _http.GetAsync(url + "?" + string.Join("&", data.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? ""))));
                if ((int)res.Code / 100 != 2 || string.IsNullOrEmpty(res.Content))
                    return failure;
                // The body "null" (not found) gives null, or the failure value for value types.
                return JsonConvert.DeserializeObject<T>(res.Content);
            }
            catch (Exception)
            {
                return failure;
            }
        }
        #endregion
    }
}
