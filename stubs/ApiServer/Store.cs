using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace ApiServer
{
    /// <summary>
    /// All data of the stand-in server, in memory. The tables are read from seed.json (a section per
    /// list below); dates there may be written "today", "today-3", "today+1 08:30". Endpoints lock
    /// the store while they read or change it. Stored files (seeded ones and uploads) live in
    /// UploadsPath and are served under /Uploads.
    /// </summary>
    public class Store
    {
        public const int PasswordDays = 90;

        public List<DonVi> DonVi { get; set; } = new();
        public List<PhongBan> PhongBan { get; set; } = new();
        public List<ChucVu> ChucVu { get; set; } = new();
        public List<User> Users { get; set; } = new();
        public List<LoaiVanBan> LoaiVanBan { get; set; } = new();
        public List<NoiPhatHanh> NoiPhatHanh { get; set; } = new();
        public List<BoSo> BoSo { get; set; } = new();
        public List<StoredFile> Files { get; set; } = new();
        public List<VanBanDen> VanBanDen { get; set; } = new();
        public List<VanBanDi> VanBanDi { get; set; } = new();
        public List<QuaTrinh> QuaTrinh { get; set; } = new();
        public List<ButPhe> ButPhe { get; set; } = new();
        public List<TinhTrang> TinhTrangChiDao { get; set; } = new();
        public List<ChiDao> ChiDao { get; set; } = new();
        public List<PhongHop> PhongHop { get; set; } = new();
        public List<LoaiLich> LoaiLich { get; set; } = new();
        public List<KhachMoi> ThanhPhanNgoai { get; set; } = new();
        public List<LichCongTac> LichCongTac { get; set; } = new();
        public List<ChatGroup> ChatGroups { get; set; } = new();
        public List<ChatMessage> ChatMessages { get; set; } = new();
        public List<HoSo> HoSo { get; set; } = new();
        public List<LoaiChucNang> LoaiChucNang { get; set; } = new();
        public List<ChucNang> ChucNang { get; set; } = new();
        public List<CongViecTrongDiem> CongViecTrongDiem { get; set; } = new();

        // Filled at run time (the seed may preset them).
        public List<DeviceToken> DeviceTokens { get; set; } = new();
        public List<AuditLog> AuditLog { get; set; } = new();
        public List<Sms> SmsOutbox { get; set; } = new();
        /// <summary>Pushes waiting for their device to fetch them (the stand-in for Firebase).</summary>
        public List<Push> PushOutbox { get; set; } = new();

        [JsonIgnore]
        public string UploadsPath { get; private set; }

        public static Store Load(string seedPath, string uploadsPath)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };
            options.Converters.Add(new SeedDateConverter());
            var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(seedPath), options);
            store.UploadsPath = uploadsPath;
            Directory.CreateDirectory(uploadsPath);
            foreach (var f in store.Files)
            {
                string path = store.PathOf(f.Path);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, f.Base64 != null ? Convert.FromBase64String(f.Base64) : System.Text.Encoding.UTF8.GetBytes(f.Text ?? ""));
            }
            return store;
        }

        public User User(int id) => Users.FirstOrDefault(u => u.UserID == id && !u.IsDeleted);

        /// <summary>
        /// The file behind a stored path ("/Uploads/a/b.pdf", "~/Uploads/b.png" or "a/b.pdf"), or null
        /// when the path leaves the folder.
        /// </summary>
        public string PathOf(string stored)
        {
            string rel = (stored ?? "").TrimStart('~', '/');
            if (rel.StartsWith("Uploads/", StringComparison.OrdinalIgnoreCase))
                rel = rel.Substring("Uploads/".Length);
            string root = Path.GetFullPath(UploadsPath);
            string full = Path.GetFullPath(Path.Combine(root, rel));
            return full.StartsWith(root + Path.DirectorySeparatorChar) ? full : null;
        }

        private class SeedDateConverter : JsonConverter<DateTime>
        {
            private static readonly Regex Relative = new(@"^today\s*([+-]\s*\d+)?(?:\s+(\d{1,2}):(\d{2}))?$", RegexOptions.IgnoreCase);

            public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                string s = reader.GetString();
                var m = Relative.Match(s ?? "");
                if (!m.Success)
                    return DateTime.Parse(s, CultureInfo.InvariantCulture);
                var d = DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value.Replace(" ", "")) : 0);
                return m.Groups[2].Success ? d.AddHours(int.Parse(m.Groups[2].Value)).AddMinutes(int.Parse(m.Groups[3].Value)) : d;
            }

            public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
                => writer.WriteStringValue(value);
        }
    }

    public class DonVi
    {
        public int DonViID { get; set; }
        public string MaDonVi { get; set; }
        public string TenDonVi { get; set; }
        public string Quan { get; set; }
    }

    public class PhongBan
    {
        public int PhongBanID { get; set; }
        public int DonViID { get; set; }
        public string MaPhongBan { get; set; }
        public string TenPhongBan { get; set; }
    }

    public class ChucVu
    {
        public int id { get; set; }
        public string maChucVu { get; set; }
        public string tenChucVu { get; set; }
    }

    public class User
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string HoTen { get; set; }
        public int DonViID { get; set; }
        public int? PhongBanID { get; set; }
        public int? ChucVuID { get; set; }
        /// <summary>"SO": the unit-wide role; anything else is a department role.</summary>
        public string PhanQuyen { get; set; }
        public string SoDT { get; set; }
        public string Email { get; set; }
        /// <summary>"profile.png" (none) or "~/Uploads/...".</summary>
        public string Avatar { get; set; } = "profile.png";
        public bool ProfileCompleted { get; set; }
        public DateTime PasswordChangedAt { get; set; }
        public bool IsDeleted { get; set; }
        public string ActivationCode { get; set; }
        public DateTime ActivationExpires { get; set; }
    }

    /// <summary>A device of a user: Activated once its code was entered; Online while signed in.</summary>
    public class DeviceToken
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Token { get; set; }
        public DateTime LoginDate { get; set; }
        public bool Activated { get; set; }
        public bool Online { get; set; }
    }

    public class AuditLog
    {
        public int UserID { get; set; }
        public string Action { get; set; }
        public DateTime Time { get; set; }
    }

    /// <summary>A text message (and e-mail) the server "sent"; the stand-in prints it to its console.</summary>
    /// <summary>A push for one device token: the data block the app's receiver reads.</summary>
    public class Push
    {
        public int UserID { get; set; }
        public string Token { get; set; }
        public Dictionary<string, string> Data { get; set; }
    }

    public class Sms
    {
        public int UserID { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Text { get; set; }
        public DateTime Time { get; set; }
    }

    public class LoaiVanBan
    {
        public int LoaiVanBanID { get; set; }
        public string MaLoaiVanBan { get; set; }
        public string TenLoaiVanBan { get; set; }
        public string MoTa { get; set; }
        public bool Used { get; set; } = true;
        public bool IsDeleted { get; set; }
    }

    public class NoiPhatHanh
    {
        public int ID { get; set; }
        public string Ten { get; set; }
    }

    public class BoSo
    {
        public int BoSoID { get; set; }
        public string TenBoSo { get; set; }
    }

    /// <summary>A stored file: an attachment (by FileID) or an avatar. Path is below /Uploads.</summary>
    public class StoredFile
    {
        public int FileID { get; set; }
        public string TenFile { get; set; }
        public string Path { get; set; }
        /// <summary>Seed content: Text (UTF-8) or Base64.</summary>
        public string Text { get; set; }
        public string Base64 { get; set; }
    }

    public class VanBanDen
    {
        public int VanBanDenID { get; set; }
        public int DonViID { get; set; }
        public int BoSoID { get; set; }
        public int SoDen { get; set; }
        public string SoKyHieu { get; set; }
        public DateTime NgayDen { get; set; }
        public DateTime NgayVanBan { get; set; }
        public string TrichYeu { get; set; }
        public int LoaiVanBanID { get; set; }
        public int NoiPhatHanhID { get; set; }
        public string MaDoKhan { get; set; }
        public string TenDoKhan { get; set; }
        public string TenDoMat { get; set; }
        public DateTime? HanXuLy { get; set; }
        public bool IsVanBanChiDao { get; set; }
        public string NguoiKy { get; set; }
        public string GhiChu { get; set; }
        public bool KetThuc { get; set; }
        public List<int> DinhKem { get; set; } = new();
    }

    public class VanBanDi
    {
        public int VanBanDiID { get; set; }
        public int DonViID { get; set; }
        /// <summary>The drafting department (PhongBanID).</summary>
        public int DonViSoanID { get; set; }
        public int NguoiSoanID { get; set; }
        public string NguoiKy { get; set; }
        public string SoPhatHanh { get; set; }
        public DateTime NgaySoan { get; set; }
        /// <summary>null: waiting to be issued.</summary>
        public DateTime? NgayPhatHanh { get; set; }
        public string TrichYeu { get; set; }
        public int LoaiVanBanID { get; set; }
        public string TenNoiNhan { get; set; }
        public DateTime? HanXuLy { get; set; }
        public string GhiChu { get; set; }
        public List<int> DinhKem { get; set; } = new();
    }

    /// <summary>A processing step: an incoming document handed to a user.</summary>
    public class QuaTrinh
    {
        public int QuaTrinhID { get; set; }
        public int VanBanDenID { get; set; }
        public int? ParentID { get; set; }
        public int NguoiChuyenID { get; set; }
        public int NguoiXuLyID { get; set; }
        public int? PhongBanNhanID { get; set; }
        /// <summary>"1" process, "2" coordinate, "3" follow.</summary>
        public string LoaiXuLy { get; set; }
        public DateTime NgayChuyen { get; set; }
        public DateTime? HanXuLy { get; set; }
        public string ButPhe { get; set; }
        public string NoiDungXuLy { get; set; }
        public bool DaDoc { get; set; }
        /// <summary>true once this step is processed.</summary>
        public bool XuLyCuoi { get; set; }
        /// <summary>When the handler last saved a note on the step.</summary>
        public DateTime? LastUpdDate { get; set; }
    }

    /// <summary>An annotation: what a user wrote (and drew, Image) when forwarding step QuaTrinhID.</summary>
    public class ButPhe
    {
        public int ButPheID { get; set; }
        public int VanBanDenID { get; set; }
        public int QuaTrinhID { get; set; }
        public int UserID { get; set; }
        public string NoiDung { get; set; }
        public DateTime Ngay { get; set; }
        /// <summary>"/Uploads/butphe_….png" or null.</summary>
        public string Image { get; set; }
    }

    public class TinhTrang
    {
        public int TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
    }

    /// <summary>A directive: a work item assigned to a department and a user.</summary>
    public class ChiDao
    {
        public int ChiDaoID { get; set; }
        public int? ChiDaoParentID { get; set; }
        public int LoaiChiDao { get; set; }
        public int DonViID { get; set; }
        public string NoiDungCongViec { get; set; }
        public int NguoiChiDaoID { get; set; }
        public int? DonViThucHienID { get; set; }
        public int? NguoiThucHienID { get; set; }
        public int? NguoiDongThucHienID { get; set; }
        public int? DonViPhoiHopID { get; set; }
        public DateTime? HanXuLy { get; set; }
        public int TinhTrangID { get; set; }
        public int CreatedUserID { get; set; }
        public DateTime CreatedDate { get; set; }
        public int? VanBanLienKet { get; set; }
        public string KetQuaXuLyCuoi { get; set; }
        public List<int> DinhKem { get; set; } = new();
        public bool IsDeleted { get; set; }
    }

    public class PhongHop
    {
        public string Ma { get; set; }
        public string Ten { get; set; }
    }

    public class LoaiLich
    {
        public int LoaiLichID { get; set; }
        public string TenLoaiLich { get; set; }
    }

    /// <summary>An attendee from outside the unit; NameSort is the group the picker shows it in.</summary>
    public class KhachMoi
    {
        public string Ma { get; set; }
        public string Ten { get; set; }
        public string NameSort { get; set; }
    }

    public class LichCongTac
    {
        public int LichCongTacID { get; set; }
        public int DonViID { get; set; }
        public DateTime NgayHop { get; set; }
        public DateTime? NgayKetThuc { get; set; }
        public string NoiDungCongViec { get; set; }
        public string ChuanBi { get; set; }
        public string PhongHopID { get; set; }
        public int? CanBoID_ChuTri { get; set; }
        public int LoaiLichID { get; set; }
        public string ThanhPhanThamDu { get; set; }
        /// <summary>Attendee codes, each followed by a comma: inside the unit (user ids), outside.</summary>
        public string ThanhPhanTrongID { get; set; }
        public string ThanhPhanNgoaiID { get; set; }
        /// <summary>0 pending, 1 approved, 2 approval cancelled.</summary>
        public int TrangThaiDuyet { get; set; }
        public int? NguoiDuyetID { get; set; }
        public string YKienDuyet { get; set; }
        public bool IsHoan { get; set; }
        public bool IsCaNhan { get; set; }
        public bool IsDeleted { get; set; }
        public string LyDoDoi { get; set; }
        public int CreatedUserID { get; set; }
    }

    /// <summary>A case file (hồ sơ) a citizen handed in at unit DonViID.</summary>
    public class HoSo
    {
        public int HoSoID { get; set; }
        public int DonViID { get; set; }
        public int PhongBanID { get; set; }
        public int NguoiXuLyID { get; set; }
        public string SoBienNhan { get; set; }
        public string MaTraCuu { get; set; }
        public string NguoiDungTenHoSo { get; set; }
        public string HoTen { get; set; }
        public string DiaChiDangKy { get; set; }
        public string DiaChi { get; set; }
        public string ThongTinLienLac { get; set; }
        public string TenThuTuc { get; set; }
        public string TenLinhVuc { get; set; }
        public DateTime NgayNhan { get; set; }
        public DateTime NgayHenTra { get; set; }
        public DateTime? NgayHoanTat { get; set; }
        public string TinhTrangHoSo { get; set; }
        public string TenTinhTrang { get; set; }
        public string TrichYeu { get; set; }
    }

    /// <summary>A group of the statistics and reports menu.</summary>
    public class LoaiChucNang
    {
        public int id { get; set; }
        public string maLoaiChucNang { get; set; }
        public string tenLoaiChucNang { get; set; }
        public bool used { get; set; } = true;
    }

    /// <summary>A report of the menu: its group, icon and the address of its page.</summary>
    public class ChucNang
    {
        public int id { get; set; }
        public string maChucNang { get; set; }
        public string tenChucNang { get; set; }
        public string maLoaiChucNang { get; set; }
        public string urlImage { get; set; }
        public string urlIframe { get; set; }
        public bool used { get; set; } = true;
        public int type { get; set; }
    }

    /// <summary>An important task (reminder) of user UserID.</summary>
    public class CongViecTrongDiem
    {
        public long ID { get; set; }
        public int UserID { get; set; }
        public int DonViID { get; set; }
        public string TieuDe { get; set; }
        public string NoiDung { get; set; }
        public string GhiChu { get; set; }
        public DateTime NgayNhacNho { get; set; }
        public DateTime NgayKetThuc { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// A conversation. groupCode "6" private (two members), "2" personal or department group,
    /// "1"/"3"/"4"/"5"/"15" work groups whose ID is the linked entity.
    /// </summary>
    public class ChatGroup
    {
        public long groupId { get; set; }
        public string groupName { get; set; }
        public string groupCode { get; set; }
        public long ID { get; set; }
        public int CreatedUserID { get; set; }
        public int donviID { get; set; }
        public List<int> Members { get; set; } = new();
        public bool IsDelete { get; set; }
    }

    public class ChatMessage
    {
        public long MessageID { get; set; }
        public long groupId { get; set; }
        public int senderID { get; set; }
        public string Message { get; set; }
        /// <summary>"0" text, "1" image, "2" video, "4" file, "5" viewer list.</summary>
        public string MessageType { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>Ids of the users who have seen it, each followed by a comma: "12,34,".</summary>
        public string Viewer { get; set; } = "";
        public bool IsDelete { get; set; }
    }
}
