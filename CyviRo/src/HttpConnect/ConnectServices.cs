using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.DashBoard.ButPhe;
using CyviRo.Models.DashBoard.ChiDao;
using CyviRo.Models.DashBoard.HoSo;
using CyviRo.Models.DashBoard.VanBan;
using CyviRo.Models.DashBoard.NhacViec;
using CyviRo.Models.DashBoard.ThongKe_DB;
using CyviRo.Models.LichCongTac;
using CyviRo.Models.Member;
using CyviRo.Models.MenuModel;
using CyviRo.Models.timkiem;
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
        /// The work group of a document or directive (groupCode "1", "4", "5"; ID the entity's id),
        /// found or made; null on failure.
        /// </summary>
        public Task<resultDanhSachNhom> CheckGroupCongViec(string groupName, string groupCode, long ID, int userID, int donViID)
            => Post<resultDanhSachNhom>("CheckGroupCongViec", null, "groupName", groupName, "groupCode", groupCode, "ID", ID.ToString(),
                "userID", userID.ToString(), "donviID", donViID.ToString());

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
        /// GetInfoGroup's reply for groupId, or for the work group (groupCode, flagGroup) when groupId is 0.
        /// </summary>
        public Task<resultGroupInfo> GetAllInfoGroup(long userID, long groupId, string groupCode, string flagGroup, string donViID)
            => Get<resultGroupInfo>("GetAllInfoGroup", null, "userID", userID.ToString(), "groupId", groupId.ToString(), "groupCode", groupCode,
                "flagGroup", flagGroup, "donviID", donViID);

        /// <summary>
        /// userID joins the work group: its member ids "a,b,", null when there is no such group.
        /// </summary>
        public Task<string> CheckUserInGroup(long groupId, long userID, long donViID)
            => Post<string>("CheckUserInGroup", null, "groupId", groupId.ToString(), "userID", userID.ToString(), "donviID", donViID.ToString());

        /// <summary>
        /// A case file shown in its work group (groupCode "3").
        /// </summary>
        public Task<ChiTietHoSo_Model> GetThongTinHoSo_BaoCao_ChiTiet(string hoSoID)
            => Get<ChiTietHoSo_Model>("GetThongTinHoSo_BaoCao_ChiTiet", null, "hoSoID", hoSoID);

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
        /// <summary>
        /// The caller's open items: directives, incoming documents, annotations, case files.
        /// </summary>
        public Task<CongViecChuaXuLyModel> congViecChuaXuLy(int userID, int donViID)
            => Get<CongViecChuaXuLyModel>("congViecChuaXuLy", null, "userID", userID.ToString(), "donviID", donViID.ToString());

        /// <summary>
        /// Directive items of the unit; DanhSachXuLy per register.
        /// </summary>
        public Task<ThongKeChiDaoTongModel> getThongKeChiDaoNguon(int donViID)
            => Get<ThongKeChiDaoTongModel>("getThongKeChiDaoNguon", null, "donviID", donViID.ToString());

        /// <summary>
        /// Directive items of the caller's department.
        /// </summary>
        public Task<ThongKeChiDaoTongModel> getThongKeChiDaoPhongXuLy(int donViID)
            => Get<ThongKeChiDaoTongModel>("getThongKeChiDaoPhongXuLy", null, "donviID", donViID.ToString());

        /// <summary>
        /// "SO": the unit's items per department; otherwise the department's per handler.
        /// </summary>
        public Task<ThongKeChiDaoTongModel> getThongKeChiDaoPhongXuLy_DanhSach(int donViID, string phanQuyen)
            => Get<ThongKeChiDaoTongModel>("getThongKeChiDaoPhongXuLy_DanhSach", null, "donviID", donViID.ToString(), "phanQuyen", phanQuyen);

        /// <summary>
        /// Directive items the caller handles.
        /// </summary>
        public Task<ThongKeChiDaoTongModel> getThongKeChiDaoCuaToi(int donViID, string phanQuyen)
            => Get<ThongKeChiDaoTongModel>("getThongKeChiDaoCuaToi", null, "donviID", donViID.ToString(), "phanQuyen", phanQuyen);

        public Task<ThongKeChiDaoTongModel> getThongKeChiDaoCuaToi_DanhSach(int donViID, string phanQuyen)
            => Get<ThongKeChiDaoTongModel>("getThongKeChiDaoCuaToi_DanhSach", null, "donviID", donViID.ToString(), "phanQuyen", phanQuyen);

        /// <summary>
        /// Open incoming documents (not directives) of the unit ("SO") or the department, with rows.
        /// </summary>
        public Task<VanBanDen_Model> getThongKeVanBanDen(string userID, string donViID, string phongBanID)
            => Get<VanBanDen_Model>("getThongKeVanBanDen", null, "userID", userID, "donviID", donViID, "phongBanID", phongBanID);

        /// <summary>
        /// Outgoing documents, issued and waiting: per department ("SO") or per drafter.
        /// </summary>
        public Task<List<ThongKeVanBanDi>> getThongKeVanBanDi(string phongBanID, string userID, string donViID)
            => Get<List<ThongKeVanBanDi>>("getThongKeVanBanDi", null, "phongBanID", phongBanID, "userID", userID, "donviID", donViID);

        public Task<List<ThongKeVanBanDi>> getThongKeVanBanDi_Lst(string phongBanID, string userID, string donViID)
            => Get<List<ThongKeVanBanDi>>("getThongKeVanBanDi_Lst", null, "phongBanID", phongBanID, "userID", userID, "donviID", donViID);

        /// <summary>
        /// Approved meetings from today on that the user chairs or attends.
        /// </summary>
        public Task<List<NhacViecModel>> listNhacViec(int userID, int donViID)
            => Get<List<NhacViecModel>>("listNhacViec", null, "userID", userID.ToString(), "donviID", donViID.ToString());


        /// <summary>
        /// The directive items behind a dashboard tile: handler userID ("0": any), unit (a department
        /// when capDoThongKe), register boSoID; DanhSachXuLy per department and register.
        /// </summary>
        public Task<ThongKeChiDaoTongModel> getListChiDao(string userID, string donViID, string boSoID, string loaiThongKe, bool capDoThongKe, string loaiChiDao, string quyen, bool isPhongXuLy_CapDoPhong)
            => Get<ThongKeChiDaoTongModel>("getListChiDao", null, "userID", userID, "donViID", donViID, "boSoID", boSoID, "loaiThongKe", loaiThongKe,
                "capDoThongKe", capDoThongKe.ToString(), "loaiChiDao", loaiChiDao, "quyen", quyen, "isPhongXuLy_CapDoPhong", isPhongXuLy_CapDoPhong.ToString());

        /// <summary>
        /// The directive documents of a department (donViID), register, handler and deadline state
        /// (tinhTrang: Tong, QH, CH, KH); pages of 10 from pageIndex 1.
        /// </summary>
        public Task<List<ThongKeChiDaoList_Model>> ThongKeChiDaoList(string boSoID, string tinhTrang, string nguoiXuLyID, string donViID, string userID, string loaiThongKe, int pageIndex)
            => Get<List<ThongKeChiDaoList_Model>>("ThongKeChiDaoList", null, "boSoID", boSoID, "tinhTrang", tinhTrang, "nguoiXuLyID", nguoiXuLyID,
                "donViID", donViID, "userID", userID, "loaiThongKe", loaiThongKe, "pageIndex", pageIndex.ToString(), "pageSize", "10");

        /// <summary>
        /// Open case files: method "NhacViec" the caller's, "HoSo_So" of department phongBanID ("0":
        /// all); otherwise of user user_PortalID (type "ND" + state) or of that user's department
        /// ("PB" + state), state Tong, QH or CH.
        /// </summary>
        public Task<List<Item_ISO_Model>> DanhSachHoSoCXL(string method, string phongBanID, string user_PortalID, string type)
            => Get<List<Item_ISO_Model>>("DanhSachHoSoCXL", null, "Method", method, "PhongBanID", phongBanID, "user_PortalID", user_PortalID, "type", type);

        #endregion

        #region -- documents --
        /// <summary>
        /// A page (10 rows) of documents. Incoming (also with an empty loaiVanBan): the handling
        /// steps of type loaiXuLy ("4": finished), of nguoiXuLyID ("0": the caller;
        /// isCheckClickTong: anyone), by deadline state trangThai (QH, CH, KH, Tong).
        /// Outgoing ("VanBanDi"): CPH waiting to be issued, DPH issued.
        /// </summary>
        public Task<List<LstVanBanModel>> listVanBanCXL(string loaiXuLy, string loaiVanBan, string phongBanID, string nguoiXuLyID, string trangThai, int pageIndex, bool isCheckClickTong)
            => Get<List<LstVanBanModel>>("listVanBanCXL", null, "loaiXuLy", loaiXuLy, "loaiVanBan", loaiVanBan, "phongBanID", phongBanID,
                "nguoiXuLyID", nguoiXuLyID, "trangThai", trangThai, "pageIndex", pageIndex.ToString(), "pageSize", "10", "isCheckClickTong", isCheckClickTong.ToString());

        /// <summary>
        /// loaiVanBan "I" (incoming: vbden) or "O" (outgoing: vbdi); null when unknown.
        /// </summary>
        public Task<ChiTietVanBanModel> getDetail_VanBan(string vanBanID, string loaiVanBan)
            => Get<ChiTietVanBanModel>("getDetail_VanBan", null, "vanBanID", vanBanID, "loaiVanBan", loaiVanBan);

        public Task<List<Quatrinh>> getQuaTrinh_VanBan(string vanBanID, string loaiVanBan)
            => Get<List<Quatrinh>>("getQuaTrinh_VanBan", null, "vanBanID", vanBanID, "loaiVanBan", loaiVanBan);

        /// <summary>
        /// The caller's note on their open step of the document: its QuaTrinhID, or -1.
        /// </summary>
        public Task<int> goSaveXuLyVanBan(string vanBanID, string noiDung)
            => Post("goSaveXuLyVanBan", -1, "vanBanID", vanBanID, "noiDung", noiDung);

        /// <summary>
        /// Finishes the step with its final note: 1, or -1 for an unknown step.
        /// </summary>
        public Task<int> goSaveKetThucVanBan(string quaTrinhID, string noiDung)
            => Post("goSaveKetThucVanBan", -1, "quaTrinhID", quaTrinhID, "noiDung", noiDung);

        public Task<QuaTrinhModel> loadDoiDung(string quaTrinhID)
            => Get<QuaTrinhModel>("loadDoiDung", null, "quaTrinhID", quaTrinhID);
        #endregion

        #region -- annotations and forwarding --
        /// <summary>
        /// A page (10 rows) of the caller's open steps that still wait for their annotation.
        /// </summary>
        public Task<List<LstVanBanModel>> listButPheVanBanCXL(int pageIndex)
            => Get<List<LstVanBanModel>>("listButPheVanBanCXL", null, "pageIndex", pageIndex.ToString(), "pageSize", "10");

        /// <summary>
        /// The annotations made on day ngay by the caller or on documents handed to them.
        /// </summary>
        public Task<List<VanBanButPhe_Model>> DanhSachButPhe(DateTime ngay)
            => Get<List<VanBanButPhe_Model>>("DanhSachButPhe", null, "ngay", ngay.ToString("yyyy-MM-dd"));

        /// <summary>
        /// The step's opinion and deadline; empty for a null or unknown step.
        /// </summary>
        public Task<QuaTrinhChuyenHienTai> GetYKXL(string quaTrinhID)
            => Get<QuaTrinhChuyenHienTai>("GetYKXL", null, "quaTrinhID", quaTrinhID);

        /// <summary>
        /// Today plus soNgay working days (today for a text that is not a number); now on failure.
        /// </summary>
        public Task<DateTime> autoAddDate(string soNgay)
            => Get("autoAddDate", DateTime.Now, "soNgay", soNgay);

        /// <summary>
        /// Forwards the document of step quaTrinhID: a new step for each recipient (user id →
        /// department id; an empty user id is the department) as handler (thamMuu), coordinator
        /// (phoiHop) or follower (theoDoi), and the annotation noiDung with its image. hanXuLy is
        /// "HH:mm MM/dd/yyyy". Returns the number of steps made, -1 for an unknown step.
        /// </summary>
        public Task<int> Save_VanBanDenChuyen(int userID, string phongBanID, string quaTrinhID, string vanBanID, string noiDung, string yKienXuLy,
            string isGuiTinNhan, string isGuiHopThu, string isXuLyBoSung, string urlButPhe, string hanXuLy,
            Dictionary<string, string> thamMuu, Dictionary<string, string> phoiHop, Dictionary<string, string> theoDoi)
            => Post("Save_VanBanDenChuyen", -1, "userID", userID.ToString(), "phongBanID", phongBanID, "quaTrinhID", quaTrinhID, "vanBanID", vanBanID,
                "noiDung", noiDung, "yKienXuLy", yKienXuLy, "isGuiTinNhan", isGuiTinNhan, "isGuiHopThu", isGuiHopThu, "isXuLyBoSung", isXuLyBoSung,
                "urlButPhe", urlButPhe, "hanXuLy", hanXuLy, "thamMuu", JsonConvert.SerializeObject(thamMuu),
                "phoiHop", JsonConvert.SerializeObject(phoiHop), "theoDoi", JsonConvert.SerializeObject(theoDoi));

        /// <summary>
        /// The unit's departments, as forwarding recipients.
        /// </summary>
        public Task<List<LstPhongBan_Model>> ListPhongBan(string userID, string donViID)
            => Get<List<LstPhongBan_Model>>("ListPhongBan", null, "userID", userID, "donviID", donViID);

        /// <summary>
        /// The unit's users, as forwarding recipients.
        /// </summary>
        public Task<List<NguoiDung_ByDonViPhongBan_Model>> GetDanhSachNguoiDung(int donViID, string phongBanID)
            => Get<List<NguoiDung_ByDonViPhongBan_Model>>("GetDanhSachNguoiDung", null, "donviID", donViID.ToString(), "phongBanID", phongBanID);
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
        /// <summary>
        /// Approved entries from this week on: loaiLich "User" (mine), "PH" (my department), "DV" (the unit).
        /// </summary>
        public Task<List<Models.LichCongTac.LichCongLamViecModel>> LichCongTac(string loaiLich)
            => Get<List<Models.LichCongTac.LichCongLamViecModel>>("LichCongTac", null, "loaiLich", loaiLich);

        /// <summary>
        /// The unit's entries from today on, in every state, for approval.
        /// </summary>
        public Task<List<Models.LichCongTac.DanhSachDuyetLich_Model>> Get_DanhSachDuyetLich()
            => Get<List<Models.LichCongTac.DanhSachDuyetLich_Model>>("Get_DanhSachDuyetLich", null);

        /// <summary>
        /// trangThai 1 approves, 2 cancels the approval. 1 when done, 0 for an unknown entry.
        /// </summary>
        public Task<int> Get_DuyetLich(long lichCongTacID, int trangThai)
            => Post("Get_DuyetLich", -1, "lichCongTacID", lichCongTacID.ToString(), "trangThai", trangThai.ToString());

        public Task<int> Get_HoanLich(long lichCongTacID)
            => Post("Get_HoanLich", -1, "lichCongTacID", lichCongTacID.ToString());

        public Task<int> Get_XoaLich(long lichCongTacID)
            => Post("Get_XoaLich", -1, "lichCongTacID", lichCongTacID.ToString());

        /// <summary>
        /// Attendees: loai "0" inside the unit (its users), "1" outside.
        /// </summary>
        public Task<List<Models.LichCongTac.ThanhPhanThamDu_DiaDiem_Model>> Get_ListThanhPhanDu(string loai)
            => Get<List<Models.LichCongTac.ThanhPhanThamDu_DiaDiem_Model>>("Get_ListThanhPhanDu", null, "loai", loai);

        public Task<List<Models.LichCongTac.ThanhPhanThamDu_DiaDiem_Model>> Get_ListDiaDiem()
            => Get<List<Models.LichCongTac.ThanhPhanThamDu_DiaDiem_Model>>("Get_ListDiaDiem", null);

        public Task<List<Models.LichCongTac.NguoiChuTri_Model>> Get_ListNguoiChuTri()
            => Get<List<Models.LichCongTac.NguoiChuTri_Model>>("Get_ListNguoiChuTri", null);

        public Task<List<Models.LichCongTac.LichCua_Model>> Get_ListLichLamViecCua()
            => Get<List<Models.LichCongTac.LichCua_Model>>("Get_ListLichLamViecCua", null);

        public Task<Models.LichCongTac.Detail_LichCongTac> Get_ChiTietLichCongTac(string lichCongTacID)
            => Get<Models.LichCongTac.Detail_LichCongTac>("Get_ChiTietLichCongTac", null, "lichCongTacID", lichCongTacID);

        /// <summary>
        /// ngayHop is "yyyy/MM/dd HH:mm"; the attendees are codes, each followed by a comma. The new
        /// entry waits for approval; returns its id.
        /// </summary>
        public Task<int> ThemMoiLichCongTac(string noiDung, string thanhPhanTrong, string ngayHop, string maDiaDiem, string tenDiaDiem, string tenChuTri, string canBoIDChuTri, string loaiLichID, string thanhPhanNgoai, string chuanBi)
            => Post("ThemMoiLichCongTac", -1, "noiDung", noiDung, "thanhPhanTrong", thanhPhanTrong, "ngayHop", ngayHop, "maDiaDiem", maDiaDiem, "tenDiaDiem", tenDiaDiem,
                "tenChuTri", tenChuTri, "canBoIDChuTri", canBoIDChuTri, "loaiLichID", loaiLichID, "thanhPhanNgoai", thanhPhanNgoai, "chuanBi", chuanBi);

        public Task<int> SuaLichCongTac(string noiDung, string thanhPhanTrong, string ngayHop, string maDiaDiem, string tenDiaDiem, string tenChuTri, string canBoIDChuTri, string loaiLichID, string thanhPhanNgoai, string chuanBi, string lichCongTacID)
            => Post("SuaLichCongTac", -1, "noiDung", noiDung, "thanhPhanTrong", thanhPhanTrong, "ngayHop", ngayHop, "maDiaDiem", maDiaDiem, "tenDiaDiem", tenDiaDiem,
                "tenChuTri", tenChuTri, "canBoIDChuTri", canBoIDChuTri, "loaiLichID", loaiLichID, "thanhPhanNgoai", thanhPhanNgoai, "chuanBi", chuanBi, "lichCongTacID", lichCongTacID);

        /// <summary>
        /// New time ("yyyy/MM/dd HH:mm") and, when given, place, with the reason; the entry waits
        /// for approval again. -1 for an unknown entry.
        /// </summary>
        public Task<int> DoiLich(string lichCongTacID, string ngayGio, string lyDo, string maDiaDiem, string tenDiaDiem)
            => Post("DoiLich", -1, "lichCongTacID", lichCongTacID, "ngayGio", ngayGio, "lyDo", lyDo, "maDiaDiem", maDiaDiem, "tenDiaDiem", tenDiaDiem);

        /// <summary>
        /// A personal entry, start and end "HH:mm MM/dd/yyyy"; returns its id.
        /// </summary>
        public Task<int> DangKyLichCaNhan(string batDau, string ketThuc, string noiDung)
            => Post("DangKyLichCaNhan", -1, "batDau", batDau, "ketThuc", ketThuc, "noiDung", noiDung);
        #endregion

        #region -- important tasks, reports and search --
        public Task<List<LoaiVanBan_Model>> Get_ListLoaiVanBan()
            => Get<List<LoaiVanBan_Model>>("Get_ListLoaiVanBan", null);

        public Task<List<NguoiDung_ByDonViPhongBan_Model>> GetDanhSachNguoiDungByPhongBan(string phongBanID)
            => Get<List<NguoiDung_ByDonViPhongBan_Model>>("GetDanhSachNguoiDungByPhongBan", null, "phongBanID", phongBanID);

        /// <summary>
        /// Incoming ("I": vbden) or outgoing (vbdi) documents of the unit, a page of 10; dates are
        /// dd/MM/yyyy or null; no department (null) goes empty, not as the user's own.
        /// </summary>
        public Task<VanBanSearch_Model> TimKiemVanBan(string soKyHieu, string trichYeu, string tuNgay, string denNgay, string loaiVanBan, string phongBanID, string nguoiXuLyID, bool flag, string coQuanID, string loaiVanBanID, int pageIndex)
            => Get<VanBanSearch_Model>("TimKiemVanBan", null, "soKyHieu", soKyHieu, "trichYeu", trichYeu, "tuNgay", tuNgay, "denNgay", denNgay,
                "loaiVanBan", loaiVanBan, "phongBanID", phongBanID ?? "", "nguoiXuLyID", nguoiXuLyID, "flag", flag.ToString(), "coQuanID", coQuanID,
                "loaiVanBanID", loaiVanBanID, "pageIndex", pageIndex.ToString());

        /// <summary>
        /// Case files of the unit by receipt number, a page of 10; dates are dd/MM/yyyy or null.
        /// </summary>
        public Task<List<HoSoTimKiem_Model>> TimKiemHoSo(string soBienNhan, string tuNgay, string denNgay, int pageIndex)
            => Get<List<HoSoTimKiem_Model>>("TimKiemHoSo", null, "soBienNhan", soBienNhan, "tuNgay", tuNgay, "denNgay", denNgay, "pageIndex", pageIndex.ToString());

        /// <summary>
        /// The signed-in user's important tasks; ngayNhacNho ("yyyy/MM/dd HH:mm:ss", or empty for
        /// all) keeps those that end on or after that day.
        /// </summary>
        public Task<List<CongViecTrongDiem>> Menu_GetListNhacNho_TrongDiem(string ngayNhacNho)
            => Get<List<CongViecTrongDiem>>("Menu_GetListNhacNho_TrongDiem", null, "ngayNhacNho", ngayNhacNho);

        /// <summary>
        /// Dates are "yyyy/MM/dd HH:mm:ss". The new task's ID, or -1.
        /// </summary>
        public Task<long> ThemMoi_ListNhacNho_Ins(string donViID, string tieuDe, string noiDung, string ghiChu, string ngayNhacNho, string ngayKetThuc)
            => Post("ThemMoi_ListNhacNho_Ins", -1L, "donviID", donViID, "tieuDe", tieuDe, "noiDung", noiDung, "ghiChu", ghiChu,
                "ngayNhacNho", ngayNhacNho, "ngayKetThuc", ngayKetThuc);

        public Task<int> CongViecTrongDiemUpd(string id, string tieuDe, string noiDung, string ghiChu, string ngayNhacNho, string ngayKetThuc)
            => Post("CongViecTrongDiemUpd", -1, "id", id, "tieuDe", tieuDe, "noiDung", noiDung, "ghiChu", ghiChu,
                "ngayNhacNho", ngayNhacNho, "ngayKetThuc", ngayKetThuc);

        /// <summary>
        /// 1, or -1 when the task is not the user's or does not exist.
        /// </summary>
        public Task<int> XoaCongViecQuanTrong(string id)
            => Post("XoaCongViecQuanTrong", -1, "id", id);

        /// <summary>
        /// The report catalogue: the groups and their reports.
        /// </summary>
        public Task<ThongKeBaoCaoModel> Get_ThongKeBaoCaoHome()
            => Get<ThongKeBaoCaoModel>("Get_ThongKeBaoCaoHome", null);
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
