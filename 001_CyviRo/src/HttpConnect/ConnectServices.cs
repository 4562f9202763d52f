using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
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

        /// <summary>
        /// The departments of the signed-in user's unit: DonViID is the department's id, intPhongBan its head count.
        /// </summary>
        public Task<List<ListDonVi>> GetListdonVi()
            => Get<List<ListDonVi>>("GetListdonVi", null);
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

        /// <summary>
        /// The users of the unit who are signed in on a device.
        /// </summary>
        public Task<List<ListUser>> GetListUserOnline(int donViID, int userID)
            => Get<List<ListUser>>("GetListUserOnline", null, "donviID", donViID.ToString(), "userID", userID.ToString());

        /// <summary>
        /// Twenty messages of a conversation, newest first, from the offset pageIndex: the private
        /// one with toUserID (groupCode "6"), else group groupId.
        /// </summary>
        public Task<List<ListMessageDetail>> GetListMessageByUserID(long userID, long donViID, long toUserID, long groupId, string groupCode, int pageIndex = 0)
            => Get<List<ListMessageDetail>>("GetListMessageByUserID", null, "userID", userID.ToString(), "donviID", donViID.ToString(), "toUserID", toUserID.ToString(),
                "groupId", groupId.ToString(), "groupCode", groupCode, "PageNumber", pageIndex.ToString(), "PageSize", "20");

        /// <summary>
        /// A private message; the server pushes it to the partner's devices. null when not sent.
        /// </summary>
        public Task<ResultInsertMessage> InsertMessages(long userID, long donViID, long toUserID, string message, string imgFlag, long groupId, ClassFirebase push)
            => Post<ResultInsertMessage>("InsertMessages", null, "userID", userID.ToString(), "donviID", donViID.ToString(), "toUserID", toUserID.ToString(),
                "message", message, "imgFlag", imgFlag, "groupId", groupId.ToString(), "push", JsonConvert.SerializeObject(push));

        /// <summary>
        /// A message to a group (its members, or the ids of listUserId when given), pushed to them.
        /// </summary>
        public Task<ResultInsertMessage> InsertMessageInGroup(long userID, long donViID, long senderId, string listUserId, string message, string imgFlag, long groupId, string groupCode, ClassFirebase push)
            => Post<ResultInsertMessage>("InsertMessageInGroup", null, "userID", userID.ToString(), "donviID", donViID.ToString(), "senderId", senderId.ToString(),
                "listUserId", listUserId, "message", message, "imgFlag", imgFlag, "groupId", groupId.ToString(), "groupCode", groupCode, "push", JsonConvert.SerializeObject(push));

        /// <summary>
        /// Deletes my message: a non-empty string when done, "" when not.
        /// </summary>
        public Task<string> DeleteMessage(long groupId, long messageID, long donViID, long userID)
            => Post<string>("DeleteMessage", "", "groupId", groupId.ToString(), "messageID", messageID.ToString(), "donviID", donViID.ToString(), "userID", userID.ToString());

        /// <summary>
        /// Marks the group's messages as seen by userID.
        /// </summary>
        public Task<int> UpdateMessageUnRead(long userID, long donViID, long groupId)
            => Post<int>("UpdateMessageUnRead", -1, "userID", userID.ToString(), "donviID", donViID.ToString(), "groupId", groupId.ToString());

        /// <summary>
        /// The private group of userID and toUserID, made when missing.
        /// </summary>
        public Task<ListToken> Insert_GroupPrivate(long userID, long donViID, string toUserID)
            => Post<ListToken>("Insert_GroupPrivate", null, "userID", userID.ToString(), "donviID", donViID.ToString(), "toUserID", toUserID);

        /// <summary>
        /// The personal groups (groupCode "2") that userID is in.
        /// </summary>
        public Task<List<resultDanhSachNhom>> GetListGroup(long userID, long donViID)
            => Get<List<resultDanhSachNhom>>("GetListGroup", null, "userID", userID.ToString(), "donviID", donViID.ToString());

        /// <summary>
        /// userID's group with department phongBanID (all its users), made when missing.
        /// </summary>
        public Task<resultDanhSachNhom> CreateGroupDonVi(string groupName, int counter, string phongBanID, int userID, int donViID)
            => Post<resultDanhSachNhom>("CreateGroupDonVi", null, "groupName", groupName, "counter", counter.ToString(), "phongBanID", phongBanID,
                "userID", userID.ToString(), "donviID", donViID.ToString());

        /// <summary>
        /// Makes a group (groupId 0) of userID and the ids of listUserId ("5,9,"), or renames group
        /// groupId and sets its members to those.
        /// </summary>
        public Task<resultDanhSachNhom> InsertGroupCaNhan(long userID, long donViID, long groupId, string groupName, string groupType, string groupCode, long ID, int counter, string listUserId)
            => Post<resultDanhSachNhom>("InsertGroupCaNhan", null, "userID", userID.ToString(), "donviID", donViID.ToString(), "groupId", groupId.ToString(), "groupName", groupName,
                "groupType", groupType, "groupCode", groupCode, "ID", ID.ToString(), "counter", counter.ToString(), "listUserId", listUserId);

        /// <summary>
        /// Sets a work group's members to userID and the ids of listUserId.
        /// </summary>
        public Task<resultDanhSachNhom> EditGroupCongViec(long userID, long donViID, long groupId, int counter, string listUserId)
            => Post<resultDanhSachNhom>("EditGroupCongViec", null, "userID", userID.ToString(), "donviID", donViID.ToString(), "groupId", groupId.ToString(),
                "counter", counter.ToString(), "listUserId", listUserId);

        /// <summary>
        /// A group's creator (ThongBao), whether userID is in it and its member count and ids.
        /// </summary>
        public Task<resultGroupInfo> GetInfoGroup(long userID, long donViID, long groupId)
            => Get<resultGroupInfo>("GetInfoGroup", null, "userID", userID.ToString(), "donviID", donViID.ToString(), "groupId", groupId.ToString());

        /// <summary>
        /// The members of a group.
        /// </summary>
        public Task<List<ListUser>> GetListUserByGroupId_ListUser(long userID, long donViID, long groupId)
            => Get<List<ListUser>>("GetListUserByGroupId_ListUser", null, "userID", userID.ToString(), "donviID", donViID.ToString(), "groupId", groupId.ToString());

        /// <summary>
        /// userID leaves the group: true when userID was in it.
        /// </summary>
        public Task<bool> MoveGroup(long userID, long donViID, long groupId)
            => Post<bool>("MoveGroup", false, "userID", userID.ToString(), "donviID", donViID.ToString(), "groupId", groupId.ToString());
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
        /// Uploads a chat attachment under its own name; returns the raw JSON string body (with its
        /// quotes) of the stored path, which ends with fileName. null on failure.
        /// </summary>
        public async Task<string> UploadFileByte(string fileName, byte[] data)
        {
            try
            {
                string body = await _http.PostUploadFileByteAsync(fileName, Url_Web + "/api/UploadFileByte", data);
                return string.IsNullOrEmpty(body) || !body.StartsWith("\"") ? null : body;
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
