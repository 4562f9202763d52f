/*
 * Two record shapes for dossier statistics on the dashboard. ThongKeHoSoModel holds one row of
 * totals together with the names and IDs of the unit, field, department, procedure and user.
 * Item_ISO_Model repeats most of those counters and adds per-dossier details such as receipt
 * number, dates, handler and overdue day count. Both derive from ObservableProperty, but only some
 * of their properties send their setters through its SetProperty; the rest are plain
 * auto-properties. Neither type has constructors or logic, so numbers stay 0 and strings stay null
 * until whoever fills them sets them.
 */
namespace CyviRo.Models.DashBoard.HoSo
{
    /// <summary>
    /// Only NameView, TongGiaiQuyet, ChuaGiaiQuyetDungHan, ChuaGiaiQuyetQuaHan and SoLuongHoSo go
    /// through SetProperty. Writing a new value to any other member does not reach that base-class
    /// hook. If another member must take part in it, give it a backing field in the same pattern.
    /// </summary>
    public class ThongKeHoSoModel :ObservableProperty
    {
        private string _nameView;
        public string NameView
        {
            get => _nameView;
            set => SetProperty(ref _nameView, value);
        }

        private long _TongGiaiQuyet;
        public long TongGiaiQuyet
        {
            get => _TongGiaiQuyet;
            set => SetProperty(ref _TongGiaiQuyet, value);
        }

        public long BoSung { get; set; }

        private long _ChuaGiaiQuyetDungHan;
        public long ChuaGiaiQuyetDungHan
        {
            get => _ChuaGiaiQuyetDungHan;
            set => SetProperty(ref _ChuaGiaiQuyetDungHan, value);
        }

        private long _ChuaGiaiQuyetQuaHan;
        public long ChuaGiaiQuyetQuaHan
        {
            get => _ChuaGiaiQuyetQuaHan;
            set => SetProperty(ref _ChuaGiaiQuyetQuaHan, value);
        }
        public long ChuaTra { get; set; }
        public long DaGiaiQuyetDungHan { get; set; }
        public long DaGiaiQuyetQuaHan { get; set; }
        public long DaGiaiQuyetTruocHan { get; set; }
        public long DaHuy { get; set; }
        public long DaTra { get; set; }
        public long DonViID { get; set; }
        public long KhongGiaiQuyet { get; set; }
        public long LinhVucID { get; set; }
        public long NhanTrongKy { get; set; }
        public long PhongBanID { get; set; }
        public string TenDonVi { get; set; }
        public string TenLinhVuc { get; set; }
        public string TenNguoiDung { get; set; }
        public string TenPhongBan { get; set; }
        public string TenThuTuc { get; set; }
        public long ThuTucHanhChinhID { get; set; }
        public long TonTruoc { get; set; }
        /// <summary>
        /// TotalRecords and SoLuongHoSo are int while the counters are long, so copying a counter
        /// into either one needs an explicit narrowing cast.
        /// </summary>
        public int TotalRecords { get; set; }
        public long User_PortalID { get; set; }
        public string ChucNangHienTai { get; set; }
        /// <summary>
        /// LinhVucId is a string and a separate member from the long LinhVucID above. C# names are
        /// case-sensitive, so setting one leaves the other unchanged.
        /// </summary>
        public string LinhVucId { get; set; }
        private int _SoLuongHoSo;
        public int SoLuongHoSo
        {
            get => _SoLuongHoSo;
            set => SetProperty(ref _SoLuongHoSo, value);
        }
        public string TenChucNangHienTai { get; set; }
    }




    /// <summary>
    /// Only ChuaGiaiQuyetDungHan, ChuaGiaiQuyetQuaHan and TenLinhVuc go through SetProperty here;
    /// everything else is a plain auto-property.
    /// </summary>
    public class Item_ISO_Model:ObservableProperty
    {
        public long BoSung { get; set; }
        /// <summary>
        /// The backing field names differ from the properties they store: _ChuaXuLyConHan holds
        /// ChuaGiaiQuyetDungHan, and _ChuaXuLyQuaHan below holds ChuaGiaiQuyetQuaHan.
        /// </summary>
        private long _ChuaXuLyConHan;
        public long ChuaGiaiQuyetDungHan
        {
            get => _ChuaXuLyConHan;
            set => SetProperty(ref _ChuaXuLyConHan, value);
        }

        private long _ChuaXuLyQuaHan;
        public long ChuaGiaiQuyetQuaHan
        {
            get => _ChuaXuLyQuaHan;
            set => SetProperty(ref _ChuaXuLyQuaHan, value);
        }
        public long ChuaTra { get; set; }
        public long DaGiaiQuyetDungHan { get; set; }
        public long DaGiaiQuyetQuaHan { get; set; }
        public long DaGiaiQuyetTruocHan { get; set; }
        public long DaHuy { get; set; }
        public long DaTra { get; set; }
        public long DonViID { get; set; }
        public long KhongGiaiQuyet { get; set; }
        public long LinhVucID { get; set; }
        public long NhanTrongKy { get; set; }
        public long PhongBanID { get; set; }
        public string TenDonVi { get; set; }
        private string _tenLinhVuc;
        public string TenLinhVuc
        {
            get => _tenLinhVuc;
            set => SetProperty(ref _tenLinhVuc, value);
        }
        public string TenNguoiDung { get; set; }
        public string TenPhongBan { get; set; }
        public long ThuTucHanhChinhID { get; set; }
        public long TonTruoc { get; set; }
        public long User_PortalID { get; set; }
        public string DiaChi { get; set; }
        public long HoSoID { get; set; }
        public string HoTen { get; set; }
        /// <summary>
        /// The dates in this type are strings, not DateTime, so they must be parsed before any
        /// comparison or date-based sorting.
        /// </summary>
        public string NgayHenTra { get; set; }
        public string NgayHoanTatHoSo { get; set; }
        public string NgayNhan { get; set; }
        public string NguoiXuLy { get; set; }
        public string SoBienNhan { get; set; }
        public int SoNgayQuaHan { get; set; }
        public string TenTinhTrang { get; set; }
        public string TenThuTuc { get; set; }
        public int TotalRecords { get; set; }
    }
}
