/*
 * Bindable row for a VanBan record together with its ButPhe entry. Dates are nullable, so a
 * missing date stays null instead of a default. Attachments appear twice: DanhSachDinhKem as a
 * string, and Lst_FileDinhKem as a list of FileDinhKem.
 */
using System;
using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.ButPhe
{
    public class VanBanButPhe_Model : ObservableProperty
    {
        public long ButPheID { get; set; }
        public string DanhSachDinhKem { get; set; }
        public string LoaiVanBan { get; set; }
        public DateTime? NgayButPhe { get; set; }
        public DateTime? NgayVanBan { get; set; }
        public string NoiDungButPhe { get; set; }
        public long QuaTrinhID { get; set; }
        public string SoVanBan { get; set; }
        public string TenDonViPhatHanh { get; set; }
        public string TenNguoiButPhe { get; set; }
        public string TrichYeu { get; set; }
        public long UserIDButPhe { get; set; }
        public long VanBanID { get; set; }
        /// <summary>
        /// Only this list notifies, and only when the whole list reference is replaced; adding to
        /// or removing from a List raises nothing.
        /// </summary>
        List<VanBan.FileDinhKem> _Lst_FileDinhKem;
        public List<VanBan.FileDinhKem> Lst_FileDinhKem
        {
            get { return _Lst_FileDinhKem; }
            set { SetProperty(ref _Lst_FileDinhKem, value); }
        }
    }
}
