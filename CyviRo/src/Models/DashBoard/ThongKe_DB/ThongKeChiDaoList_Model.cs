/*
 * One row of a directive-tracking list for an incoming document: arrival and directive dates,
 * deadline, the persons directing and executing, status, comment text, and a TotalCount for the
 * whole result. The date fields are nullable, so a row without a date keeps null instead of a
 * default date. Only the attachment list goes through SetProperty, and only when the whole list is
 * replaced.
 */
using System;
using System.Collections.Generic;
using CyviRo.Models.DashBoard.VanBan;
namespace CyviRo.Models.DashBoard.ThongKe_DB
{
    public class ThongKeChiDaoList_Model : ObservableProperty
    {
        public Nullable<Int32> TotalCount { get; set; }
        public Int64 VanBanDenID { get; set; }
        public string SoDen { get; set; }
        public Nullable<DateTime> NgayDen { get; set; }
        public string NoiPhatHanh { get; set; }
        public string NoiDung { get; set; }
        public Nullable<DateTime> NgayChiDao { get; set; }
        public Nullable<DateTime> HanXuLy { get; set; }
        public string NguoiChiDao { get; set; }
        public string NguoiThucHien { get; set; }
        public string TrangThai { get; set; }
        public string ButPhe { get; set; }
        public string DinhKem { get; set; }
        public string SoVanBan { get; set; }
        public Nullable<DateTime> NgayVanBan { get; set; }

        private List<FileDinhKem> _lstFileDinhKem;
        public List<FileDinhKem> Lst_FileDinhKem
        {
            get => _lstFileDinhKem;
            set => SetProperty(ref _lstFileDinhKem, value);
        }
    }
}
