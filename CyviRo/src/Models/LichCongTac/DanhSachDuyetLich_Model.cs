using System;

namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// A schedule entry in the approval list (Get_DanhSachDuyetLich); the row template binds the
    /// lower-case fields, TNT_Hop is the weekday and date the list builds.
    /// </summary>
    public class DanhSachDuyetLich_Model
    {
        public long lichCongTacID { get; set; }
        public DateTime ngayHop { get; set; }
        public string TNT_Hop { get; set; }
        public string gio { get; set; }
        public string tenPhongHop { get; set; }
        public string nguoiChuTri { get; set; }
        public string phongBanDangKy { get; set; }
        public string nguoiDangKy { get; set; }
        public string tenLoaiLich { get; set; }
        public string noiDungCongViec { get; set; }
        public string tinhTrang { get; set; }
    }
}
