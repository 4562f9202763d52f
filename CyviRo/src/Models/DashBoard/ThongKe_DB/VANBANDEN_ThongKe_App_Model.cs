/*
 * One statistics row for incoming documents, grouped by handler and document book. It holds STT,
 * names and IDs, plus three nullable counts of unprocessed items split into in-time, no-deadline
 * and overdue. XuLy, TenBoSo and the three counts go through SetProperty; STT, XuLyID, PhongBanID
 * and BoSoID are plain.
 */
using System;

namespace CyviRo.Models.DashBoard.ThongKe_DB
{
    public class VANBANDEN_ThongKe_App_Model : ObservableProperty
    {
        public Nullable<Int64> STT { get; set; }
        private string _XuLy;
        public string XuLy
        {
            get => _XuLy;
            set => SetProperty(ref _XuLy, value);
        }
        public Int32 XuLyID { get; set; }
        public Int32 PhongBanID { get; set; }
        public Nullable<Int64> BoSoID { get; set; }
        private string _TenBoSo;
        public string TenBoSo
        {
            get => _TenBoSo;
            set => SetProperty(ref _TenBoSo, value);
        }
        /// <summary>
        /// A null count stays null. When adding these counts, use ?? 0, because in C# int? plus
        /// null yields null for the whole sum.
        /// </summary>
        private Nullable<Int32> _ChuaXuLyConHan;
        public Nullable<Int32> ChuaXuLyConHan
        {
            get => _ChuaXuLyConHan;
            set => SetProperty(ref _ChuaXuLyConHan, value);
        }
        private Nullable<Int32> _ChuaXuLyKhongCoHan;
        public Nullable<Int32> ChuaXuLyKhongCoHan
        {
            get => _ChuaXuLyKhongCoHan;
            set => SetProperty(ref _ChuaXuLyKhongCoHan, value);
        }
        private Nullable<Int32> _ChuaXuLyQuaHan;
        public Nullable<Int32> ChuaXuLyQuaHan
        {
            get => _ChuaXuLyQuaHan;
            set => SetProperty(ref _ChuaXuLyQuaHan, value);
        }
    }
}
