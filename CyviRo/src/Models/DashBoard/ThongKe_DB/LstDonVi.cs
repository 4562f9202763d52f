/*
 * Shapes for incoming and outgoing document statistics. LstDonVi is one row of per-handler counts,
 * all held as strings. VanBanDen_Model wraps a list of those rows with overdue, in-time and total
 * integers plus the logged-in user and unit IDs. ThongKeVanBanDi holds issued, pending and total
 * counts for one handler. In the two container types, the list and the aggregate counts go through
 * SetProperty, while the IDs stay plain auto-properties.
 */
using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.ThongKe_DB
{
    /// <summary>
    /// Every count here is a string, so summing or comparing rows needs int parsing. A null or
    /// non-numeric value must be handled by the caller.
    /// </summary>
    public class LstDonVi
    {
        public string chuaXuLy { get; set; }
        public string chuaXuLyConHan { get; set; }
        public string chuaXuLyQuaHan { get; set; }
        public string daXuLyDungHan { get; set; }
        public string daXuLyTreHan { get; set; }
        public string daXuLyTruocHan { get; set; }
        public string nhanTrongKy { get; set; }
        public string phongBanID { get; set; }
        public string stt { get; set; }
        public string tonTruoc { get; set; }
        public string tongGiaiQuyet { get; set; }
        public string xuLy { get; set; }
        public string xuLyID { get; set; }
    }
    public class VanBanDen_Model : ObservableProperty
    {
        /// <summary>
        /// SetProperty runs only when the whole list is replaced. Adding to or removing from the
        /// existing List&lt;LstDonVi&gt; does not pass through this setter.
        /// </summary>
        private List<LstDonVi> _lstDonVi;
        public List<LstDonVi> lstDonVi
        {
            get => _lstDonVi;
            set => SetProperty(ref _lstDonVi, value);
        }

        private int _intQuaHan;
        public int intQuaHan
        {
            get => _intQuaHan;
            set => SetProperty(ref _intQuaHan, value);
        }
        private int _intConHan;
        public int intConHan
        {
            get => _intConHan;
            set => SetProperty(ref _intConHan, value);
        }
        private int _intTong;
        public int intTong
        {
            get => _intTong;
            set => SetProperty(ref _intTong, value);
        }

        public int userIDLogin { get; set; }
        public int donViIDLogin { get; set; }
    }

    public class ThongKeVanBanDi : ObservableProperty
    {
        public long XuLyID { get; set; }
        public string XuLy { get; set; }
        public int _DaPhatHanh;
        public int DaPhatHanh
        {
            get => _DaPhatHanh;
            set => SetProperty(ref _DaPhatHanh, value);
        }
        public int _ChoPhatHanh;
        public int ChoPhatHanh
        {
            get => _ChoPhatHanh;
            set => SetProperty(ref _ChoPhatHanh, value);
        }
        public long NguoiSoanID { get; set; }

        public int _TongCong;
        public int TongCong
        {
            get => _TongCong;
            set => SetProperty(ref _TongCong, value);
        }

        public long UserIDLogin { get; set; }
        public long DonViIDLogin { get; set; }
    }
}
