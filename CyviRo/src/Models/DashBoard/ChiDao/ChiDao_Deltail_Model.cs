/*
 * Plain record for one ChiDao item, with no change notification. It pairs each ID with its display
 * name (for example NguoiChiDaoID with TenNguoiChiDao), and nearly every value is nullable, so
 * unset fields stay null.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace CyviRo.Models.DashBoard.ChiDao
{
    public class ChiDao_Deltail_Model
    {
        public long ChiDaoID { get; set; }
        public long? ChiDaoParentID { get; set; }
        public int? LoaiChiDao { get; set; }
        public long? NhomViecID { get; set; }
        public string TenNhomViec { get; set; }

        public long? ChiTietCongViecID { get; set; }
        public string TenChiTietCongViec { get; set; }
        public long? NhomViecChungID { get; set; }

        public string TenNhomViecChung { get; set; }
        public long? ChiTietCongViecChungID { get; set; }
        public string TenChiTietCongViecChung { get; set; }
        public string NoiDungCongViec { get; set; }
        public long? NguoiChiDaoID { get; set; }
        public string TenNguoiChiDao { get; set; }
        public long? NguoiTheoDoiID { get; set; }
        public string TenNguoiTheoDoi { get; set; }
        public long? DonViThucHienID { get; set; }
        public string TenDonViThucHien { get; set; }
        public long? NguoiThucHienID { get; set; }
        public string TenNguoiThucHien { get; set; }
        /// <summary>
        /// NguoiDongThucHienID and DonViPhoiHopID are strings, unlike the single-valued long? IDs
        /// around them.
        /// </summary>
        public string NguoiDongThucHienID { get; set; }
        public string TenNguoiDongThucHien { get; set; }
        public string DonViPhoiHopID { get; set; }
        public string TenDonViPhoiHop { get; set; }
        public int? SoNgayXuLy { get; set; }
        /// <summary>
        /// HanXuLy is a string, and HanXuLySo carries the same deadline field as a nullable
        /// DateTime.
        /// </summary>
        public string HanXuLy { get; set; }
        public DateTime? HanXuLySo { get; set; }
        public DateTime? NgayGiaHan { get; set; }
        public long? NguoiGiaHanID { get; set; }
        public bool? UuTien { get; set; }
        public string GhiChu { get; set; }
        public string VanBanLienKet { get; set; }
        public int? TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
        public int? TinhTrangChungID { get; set; }
        public string TenTinhTrangChung { get; set; }
        /// <summary>
        /// CreatedUserID is int? while the other user IDs are long?, and CreatedDate is a string
        /// rather than a DateTime.
        /// </summary>
        public int? CreatedUserID { get; set; }
        public string CreatedDate { get; set; }
        /// <summary>
        /// Attachments and the last result are kept as plain strings.
        /// </summary>
        public string ListTepDinhKem { get; set; }
        public string KetQuaXuLyCuoi { get; set; }

    }
}
