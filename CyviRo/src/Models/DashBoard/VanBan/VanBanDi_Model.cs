/*
 * Record for one outgoing document: numbering, drafting and storage units, drafter, signer,
 * creator and handler, issue and draft dates, urgency, recipients, notes and a TotalCount.
 * Attachments come both as the raw DanhSachDinhKem string and as Lst_FileDinhKem. Only that list
 * and method go through SetProperty; the rest are plain auto-properties.
 */
using System;
using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.VanBan
{
    public class VanBanDi_Model : ObservableProperty
    {
        public Int32 BoSoID { get; set; }
        public DateTime CreatedDate { get; set; }
        public Int32 CreatedUserID { get; set; }
        public string DaDoc { get; set; }
        public string DanhSachDinhKem { get; set; }
        /// <summary>
        /// DinhKem is an Int32 here, whereas LstVanBanModel stores DinhKem as a string, so copying
        /// it between the two models needs conversion.
        /// </summary>
        public Int32 DinhKem { get; set; }
        public Int32 DoKhanID { get; set; }
        public Int64 DonViID { get; set; }
        public Int64 DonViLuuTruID { get; set; }
        public string DonViSoan { get; set; }
        public Int64 DonViSoanID { get; set; }
        public string GanSao { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// HanXuLy, NgayPhatHanh, NgaySoan and the created and updated dates are non-nullable
        /// DateTime, so an absent date stays DateTime.MinValue. LstVanBanModel declares HanXuLy and
        /// NgayPhatHanh nullable instead.
        /// </summary>
        public DateTime HanXuLy { get; set; }
        public string Huy { get; set; }
        public bool IsVanBanChiDao { get; set; }
        public DateTime LastUpdDate { get; set; }
        public Int32 LastUpdUserID { get; set; }
        public Int32 LoaiVanBanID { get; set; }
        public string MaTaiLieu { get; set; }
        public Int64 MotCuaID { get; set; }
        public DateTime NgayPhatHanh { get; set; }
        public DateTime NgaySoan { get; set; }
        public string NguoiKy { get; set; }
        public Int32 NguoiKyID { get; set; }
        public string NguoiSoan { get; set; }
        public Int32 NguoiSoanID { get; set; }
        public string NguoiTao { get; set; }
        public Int32 NguoiXuLyID { get; set; }
        public string NoiDungXuLy { get; set; }
        /// <summary>
        /// QuaTrinhID is a string here, but a long in LstVanBanModel and an int in QuaTrinhModel.
        /// </summary>
        public string QuaTrinhID { get; set; }
        public Int32 SoBan { get; set; }
        public string SoPhatHanh { get; set; }
        public Int32 SoTo { get; set; }
        public string SoTuDong { get; set; }
        public string TenDoKhan { get; set; }
        public string TenLoaiVanBan { get; set; }
        public string TenNoiNhan { get; set; }
        public Int32 TongQuaTrinh { get; set; }
        public Int32 TotalCount { get; set; }
        public string TrangThai { get; set; }
        public string TrichYeu { get; set; }
        public Int64 VanBanDenID { get; set; }
        public Int64 VanBanDiID { get; set; }
        public string VanBanTraLoi { get; set; }
        private List<FileDinhKem> _Lst_FileDinhKem;

        public List<FileDinhKem> Lst_FileDinhKem
        {
            get => _Lst_FileDinhKem;
            set => SetProperty(ref _Lst_FileDinhKem, value);
        }
        private string _method;
        public string method
        {
            get => _method;
            set => SetProperty(ref _method, value);
        }
    }
}
