/*
 * Plain data holder with settable properties and no logic. NgayBaoCao and NgayHoanTatHoSoExcel are
 * strings kept as given, while the other date fields are nullable DateTime values.
 */
using System;

namespace CyviRo.Models.timkiem
{
    public class HoSoTimKiem_Model
    {
        public string DiaChiDangKy { get; set; }
        public long DonViNhanID { get; set; }
        public int DungOrTre { get; set; }
        /// <summary>
        /// Nullable, so an absent value stays null instead of turning into false.
        /// </summary>
        public bool? GoiDonViNgoaiHeThong { get; set; }
        public long HoSoID { get; set; }
        public long HoSoOnlineID { get; set; }
        /// <summary>
        /// Nullable, unlike the other id fields, which default to 0 when not set.
        /// </summary>
        public long? LinhVucID { get; set; }
        public int LoaiID { get; set; }
        public string MaTraCuu { get; set; }
        public string NgayBaoCao { get; set; }
        public DateTime? NgayHenTra { get; set; }
        public DateTime? NgayHoanTatHoSo { get; set; }
        public string NgayHoanTatHoSoExcel { get; set; }
        public DateTime? NgayNhan { get; set; }
        public DateTime? NgayThucTra { get; set; }
        public string NguoiDungTenHoSo { get; set; }
        public string NoiDungKhac { get; set; }
        public long STT { get; set; }
        public string SoBienNhan { get; set; }
        public string SoVanBan { get; set; }
        public string TenDonVi { get; set; }
        public string TenDonVi_Ngay { get; set; }
        public string TenDuongDi { get; set; }
        public string TenLinhVuc { get; set; }
        public string TenThuTuc { get; set; }
        public string ThongTinLienLac { get; set; }
        public string TinhTrangHoSo { get; set; }
        public string TrichYeu { get; set; }
    }
}
