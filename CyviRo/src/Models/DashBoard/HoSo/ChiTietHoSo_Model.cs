/*
 * Two plain data classes with only auto-properties and no logic: ChiTietHoSo_Model and
 * QuaTrinhHoSo, the latter keyed by QuaTrinhXuLyID with a ParentID field. Neither derives from
 * ObservableProperty, so changing their properties raises no notifications. System is imported
 * only for DateTime.
 */
using System;

namespace CyviRo.Models.DashBoard.HoSo
{
    public class ChiTietHoSo_Model
    {
        public string DiaChiDangKy { get; set; }
        public long DonViNhanID { get; set; }
        public int DungOrTre { get; set; }
        /// <summary>
        /// Nullable bool, so null is a separate state from false. It must be resolved before being
        /// used as a condition.
        /// </summary>
        public bool? GoiDonViNgoaiHeThong { get; set; }
        public long HoSoID { get; set; }
        public long HoSoOnlineID { get; set; }
        public long? LinhVucID { get; set; }
        public int LoaiID { get; set; }
        public string MaTraCuu { get; set; }
        public string NgayBaoCao { get; set; }
        /// <summary>
        /// NgayHenTra, NgayHoanTatHoSo, NgayNhan and NgayThucTra are nullable DateTime, so an unset
        /// value stays null rather than DateTime.MinValue. NgayBaoCao and NgayHoanTatHoSoExcel are
        /// kept as strings.
        /// </summary>
        public DateTime? NgayHenTra { get; set; }
        public DateTime? NgayHoanTatHoSo { get; set; }
        public string NgayHoanTatHoSoExcel { get; set; }
        public DateTime? NgayNhan { get; set; }
        public DateTime? NgayThucTra { get; set; }
        public string NguoiDungTenHoSo { get; set; }
        public string NoiDungKhac { get; set; }
        public long STT { get; set; }
        public string SoBienNhan { get; set; }
        public string SoBoHoSo { get; set; }
        public string SoCongVan { get; set; }
        public int SoNgayQuaHan { get; set; }
        public string TenDonVi { get; set; }
        public string TenDonVi_Ngay { get; set; }
        public string TenDuongDi { get; set; }
        public string TenLinhVuc { get; set; }
        public string TenThuTuc { get; set; }
        public string TenTinhTrang { get; set; }
        public string ThongTinLienLac { get; set; }
        public int TongHoSoBo { get; set; }
        public string TrichYeu { get; set; }
    }

    public class QuaTrinhHoSo
    {
        public string BuocXuLy { get; set; }
        public string ChuyenVienXL { get; set; }
        public string DaNhan { get; set; }
        public string DungHen { get; set; }
        public bool HoiQuy { get; set; }
        /// <summary>
        /// NgayNhan and NgayXuLy are strings here, while ChiTietHoSo_Model holds NgayNhan as
        /// DateTime?. Copying a value between the two classes needs a conversion.
        /// </summary>
        public string NgayNhan { get; set; }
        public string NgayXuLy { get; set; }
        public string NguyenDoTre { get; set; }
        public string NoiDungXuLy { get; set; }
        /// <summary>
        /// ParentID is a non-nullable long, so a missing value reads as 0. LinhVucID in
        /// ChiTietHoSo_Model, by contrast, is nullable.
        /// </summary>
        public long ParentID { get; set; }
        public bool QuaTrinhHienTai { get; set; }
        public long QuaTrinhXuLyID { get; set; }
        public long STT { get; set; }
        public string SoNgayGiaiQuyet { get; set; }
        public string TenDonViNhan { get; set; }
        public int TongNguoiXL { get; set; }
        public int TongThoiGianXuLyTreHan { get; set; }
        public string TreHen { get; set; }
        public string TruocHen { get; set; }
    }
}
