/*
 * Row model for one document in the dashboard lists. It carries incoming-document fields (arrival
 * number, issuer, deadlines, comments, transfer sender and handler) and, after the Bổ sung marker,
 * further fields such as drafting unit, signer, issue number and recipients. Attachments are kept
 * both as raw strings (DinhKem, DanhSachDinhKem, TenFile, FileID) and as a List<FileDinhKem>. Only
 * Lst_FileDinhKem and method go through SetProperty. FileDinhKem is a bare ID and file-name pair
 * that the other document models also use.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;

namespace CyviRo.Models.DashBoard.VanBan
{
    public class LstVanBanModel : ObservableProperty
    {
        public string ButPhe { get; set; }
        public string ButPheRieng { get; set; }
        public string DaDoc { get; set; }
        public string DanhSachDinhKem { get; set; }
        public string DinhKem { get; set; }
        public long DinhKemID { get; set; }
        /// <summary>
        /// The backing fields for Lst_FileDinhKem and method are declared here among the
        /// auto-properties; their properties sit further down.
        /// </summary>
        private List<FileDinhKem> _Lst_FileDinhKem;
        public string FileID { get; set; }
        public string GanSao { get; set; }
        public string GiaHan { get; set; }
        public DateTime GiaHanDen { get; set; }
        /// <summary>
        /// HanXuLy, HanXuLyToanVan and NgayPhatHanh are nullable, while GiaHanDen, LastUpdDate,
        /// NgayChuyen, NgayDen, NgayVanBan and NgaySoan are not. An unset non-nullable date stays
        /// DateTime.MinValue, so check for that value, not null.
        /// </summary>
        public DateTime? HanXuLy { get; set; }
        public DateTime? HanXuLyToanVan { get; set; }
        public int IsKetThuc { get; set; }
        public int IsLienKetDuThao { get; set; }
        public bool IsVanBanChiDao { get; set; }
        public DateTime LastUpdDate { get; set; }
        public string LoaiVanBan { get; set; }
        public string LoaiXuLy { get; set; }
        public string MaDoKhan { get; set; }
        public DateTime NgayChuyen { get; set; }
        public DateTime NgayDen { get; set; }
        public DateTime NgayVanBan { get; set; }
        public string NguoiChuyen { get; set; }
        public int NguoiChuyenID { get; set; }
        public int NguoiXuLyID { get; set; }
        public string NoiDungGiaHan { get; set; }
        public long NoiPhatHanhID { get; set; }
        public long NoiPhatHanhKhacID { get; set; }
        private string _method;
        public long QuaTrinhID { get; set; }
        public string SoDen { get; set; }
        public int SoKyHieu { get; set; }
        public string SoVanBan { get; set; }
        public string TenDoKhan { get; set; }
        public string TenDoMat { get; set; }
        public string TenFile { get; set; }
        public string TenLoaiVanBan { get; set; }
        public string TenLoaiXuLy { get; set; }
        public string TenNoiPhatHanh { get; set; }
        public string TenNoiPhatHanhApp { get; set; }
        public string TenNoiPhatHanhKhac { get; set; }
        public string ThongTinXuLy { get; set; }
        public int TotalCount { get; set; }
        public string TrangThai { get; set; }
        public string TrichYeu { get; set; }
        public long VanBanDenID { get; set; }
        public long VanBanDiID { get; set; }
        public long VanBanGiaHanID { get; set; }
        public long VanBanID { get; set; }
        public string VanBanTraLoi { get; set; }
        /// <summary>
        /// Replacing the list calls SetProperty; editing the existing list in place does not.
        /// </summary>
        public List<FileDinhKem> Lst_FileDinhKem
        {
            get => _Lst_FileDinhKem;
            set => SetProperty(ref _Lst_FileDinhKem, value);
        }
        public string method
        {
            get => _method;
            set => SetProperty(ref _method, value);
        }
        //Bổ sung
        public int BoSoID { get; set; }
        public int DonViSoanID { get; set; }
        public string HoTen { get; set; }
        public string Huy { get; set; }
        public int LoaiVanBanID { get; set; }
        public DateTime? NgayPhatHanh { get; set; }
        public DateTime NgaySoan { get; set; }
        public string NguoiKy { get; set; }
        public int NguoiSoanID { get; set; }
        public string SoBan { get; set; }
        public string SoPhatHanh { get; set; }
        public string TenDonVi { get; set; }
        public string TenNoiLuu { get; set; }
        public string TenNoiNhan { get; set; }
    }
    /// <summary>
    /// ID is a string, not a number, so it can be compared only as text.
    /// </summary>
    public class FileDinhKem
    {
        public String ID { get; set; }
        public String FileName { get; set; }
    }
}
