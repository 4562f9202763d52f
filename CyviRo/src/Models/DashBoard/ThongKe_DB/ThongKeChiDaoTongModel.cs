/*
 * Totals for directive statistics: overall, within deadline, overdue and without deadline, each an
 * int set through SetProperty. DanhSachXuLy holds the list of VANBANDEN_ThongKe_App_Model rows.
 * The four totals have independent setters, and nothing here checks that the parts add up to Tong.
 */
using System;
using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.ThongKe_DB
{
    public class ThongKeChiDaoTongModel : ObservableProperty
    {
        private Int32 _Tong;
        public Int32 Tong
        {
            get => _Tong;
            set => SetProperty(ref _Tong, value);
        }
        private Int32 _ConHan;
        public Int32 ConHan
        {
            get => _ConHan;
            set => SetProperty(ref _ConHan, value);
        }
        private Int32 _QuaHan;
        public Int32 QuaHan
        {
            get => _QuaHan;
            set => SetProperty(ref _QuaHan, value);
        }
        private Int32 _KhongHan;
        public Int32 KhongHan
        {
            get => _KhongHan;
            set => SetProperty(ref _KhongHan, value);
        }
        private List<VANBANDEN_ThongKe_App_Model> _DanhSachXuLy;
        public List<VANBANDEN_ThongKe_App_Model> DanhSachXuLy
        {
            get => _DanhSachXuLy;
            set => SetProperty(ref _DanhSachXuLy, value);
        }
    }
}
