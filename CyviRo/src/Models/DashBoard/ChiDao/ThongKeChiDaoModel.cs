/*
 * Bindable statistics row for a ChiDao entry, linking QuaTrinhID and VanBanDenID to its date,
 * content, person and TrangThai fields. Dates are nullable, and attachments exist both as the
 * DinhKem string and as Lst_FileDinhKem.
 */
using System;
using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.ChiDao
{
    public class ThongKeChiDaoModel : ObservableProperty
    {
        public long QuaTrinhID { get; set; }
        public long VanBanDenID { get; set; }
        public string SoDen { get; set; }
        public DateTime? NgayDen { get; set; }
        public string NoiPhatHanh { get; set; }
        public string NoiDung { get; set; }
        public DateTime? NgayChiDao { get; set; }
        public DateTime? HanXuLy { get; set; }
        public string NguoiChiDao { get; set; }
        public string NguoiThucHien { get; set; }
        public string TrangThai { get; set; }
        public string ButPhe { get; set; }
        public string DinhKem { get; set; }
        /// <summary>
        /// Only this list notifies, and only when the whole list is replaced through SetProperty.
        /// </summary>
        List<VanBan.FileDinhKem> _Lst_FileDinhKem;
        public List<VanBan.FileDinhKem> Lst_FileDinhKem
        {
            get { return _Lst_FileDinhKem; }
            set { SetProperty(ref _Lst_FileDinhKem, value); }
        }
    }
}
