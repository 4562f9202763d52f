/*
 * One entry in a document's processing history: who transferred it to whom, between which
 * departments, when, with what comment and status, and its parentID. Unlike most models here it
 * has no ObservableProperty base and only carries data. Dates and chucVuID are nullable, while the
 * int IDs stay 0 when unset. createdUserID and nguoiDuocUyQuyenID are strings, whereas the other
 * user IDs are int.
 */
using System;
namespace CyviRo.Models.DashBoard.VanBan
{
    public class QuaTrinhModel
    {
        public string butPhe { get; set; }
        public string butPheRieng { get; set; }
        public long? chucVuID { get; set; }
        public DateTime? createdDate { get; set; }
        public string createdUserID { get; set; }
        public string daDoc { get; set; }
        public DateTime? hanXuLy { get; set; }
        public string isLeaf { get; set; }
        public DateTime? lastUpdDate { get; set; }
        public int lastUpdUserID { get; set; }
        public string lichSu { get; set; }
        public string loaiVanBan { get; set; }
        public string loaiXuLy { get; set; }
        public string lyDoTreHan { get; set; }
        public DateTime? ngayChuyen { get; set; }
        public int nguoiChuyenID { get; set; }
        public string nguoiDuocUyQuyenID { get; set; }
        public int nguoiXuLyID { get; set; }
        public string noiDungXuLy { get; set; }
        public int parentID { get; set; }
        public int phongBanGuiVanBanID { get; set; }
        public int phongBanNhanVanBanID { get; set; }
        public int quaTrinhID { get; set; }
        public int totalCount { get; set; }
        public Boolean traLai { get; set; }
        public string trangThai { get; set; }
        public int vanBanID { get; set; }
        public Boolean xuLyCuoi { get; set; }
    }
}
