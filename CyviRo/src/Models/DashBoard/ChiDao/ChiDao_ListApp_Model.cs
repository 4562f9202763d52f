/*
 * Holds one ChiDao list row as plain properties. The one exception is the FileDinhKem list, which
 * goes through the inherited SetProperty. A bound view therefore sees the list being replaced, but
 * not edits to the other fields.
 */
using CyviRo.Models.DashBoard.VanBan;
using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.ChiDao
{
    public class ChiDao_ListApp_Model: ObservableProperty
    {
        public long ChiDaoID { get; set; }
        public long? ChiDaoParentID { get; set; }
        public string LoaiChiDao { get; set; }
        public string TenNhomViec { get; set; }
        public string TenChiTietCongViec { get; set; }
        public string TenNhomViecChung { get; set; }
        public string TenChiTietCongViecChung { get; set; }
        public string NoiDungCongViec { get; set; }
        public string TenNguoiChiDao { get; set; }
        public string TenNguoiThucHien { get; set; }
        public string TenNguoiDongThucHien { get; set; }
        public string TenDonViThucHien { get; set; }
        public string TenDonViPhoiHop { get; set; }
        public string HanXuLy { get; set; }
        public string VanBanLienKet { get; set; }
        public string ListFile { get; set; }
        public long? NguoiGiaHanID { get; set; }
        public string TenTinhTrang { get; set; }
        public string CreatedDate { get; set; }
        public string KetQuaXuLyCuoi { get; set; }
        /// <summary>
        /// Backing field for Lst_FileDinhKem. It stays null until a list is assigned, so readers
        /// must handle null.
        /// </summary>
        private List<FileDinhKem> _Lst_FileDinhKem;
        public List<FileDinhKem> Lst_FileDinhKem
        {
            get => _Lst_FileDinhKem;
            // SetProperty takes the field by ref. Only assigning a new list passes through here;
            // adding items to the current list does not.
            set => SetProperty(ref _Lst_FileDinhKem, value);
        }
    }
}
