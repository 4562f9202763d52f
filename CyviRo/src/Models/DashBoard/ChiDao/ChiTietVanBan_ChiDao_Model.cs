/*
 * Models for one Vanban record and its Quatrinh entries. ChiTietVanBan_ChiDao_Model wraps one
 * Vanban, a Quatrinh list and the login user and donVi IDs, and notifies when vanban or quatrinh
 * is replaced. RootObject has the same four members as plain properties, but its login IDs are
 * nullable. Copying a RootObject into the model therefore has to resolve null IDs before assigning
 * them to the int properties.
 */
using System;
using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.ChiDao
{
    public class ChiTietVanBan_ChiDao_Model : ObservableProperty
    {
        Vanban _vanban;
        public Vanban vanban
        {
            get { return _vanban; }
            set { SetProperty(ref _vanban, value); }
        }


        /// <summary>
        /// Replacing the list notifies; changing items in place does not, because List raises no
        /// collection events.
        /// </summary>
        List<Quatrinh> _quatrinh;
        public List<Quatrinh> quatrinh
        {
            get { return _quatrinh; }
            set { SetProperty(ref _quatrinh, value); }
        }
        /// <summary>
        /// Non-nullable ints, default 0 until assigned.
        /// </summary>
        public int userIDLogin { get; set; }
        public int donViIDLogin { get; set; }





    }

    /// <summary>
    /// Plain record with no change notification; most IDs and dates are nullable.
    /// </summary>
    public class Vanban
    {

        public int? boSoID { get; set; }
        public int? capCoQuanID { get; set; }
        public string chucVu { get; set; }
        /// <summary>
        /// createdDate is a non-nullable DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime createdDate { get; set; }
        public int? createdUserID { get; set; }
        public int? doKhanID { get; set; }
        public int? doMatID { get; set; }
        public int? donViID { get; set; }
        public string ghiChu { get; set; }
        public DateTime? hanXuLy { get; set; }
        /// <summary>
        /// isDeleted is a string here, not a bool.
        /// </summary>
        public string isDeleted { get; set; }
        public bool isHanCheXem { get; set; }
        public bool isVanBanChiDao { get; set; }
        public string ketThuc { get; set; }
        public DateTime? lastUpdDate { get; set; }
        public int? lastUpdUserID { get; set; }
        public int? linhVucID { get; set; }
        public int? loaiVanBanID { get; set; }
        public DateTime? ngayDen { get; set; }
        public DateTime? ngayKetThuc { get; set; }
        public DateTime? ngayVanBan { get; set; }
        public string nguoiKy { get; set; }
        public int? nguoiNhanID { get; set; }
        public int? nhomVanBanID { get; set; }
        public string noiDungXuLy { get; set; }
        public int? noiPhatHanhID { get; set; }
        public int? noiPhatHanhKhacID { get; set; }
        public int? phongBanNhanID { get; set; }
        public string phuongThucNhan { get; set; }
        public string soDen { get; set; }
        public int? soKyHieu { get; set; }
        public string soTo { get; set; }
        public string soVanBan { get; set; }
        public string tenDonViPhatHanh { get; set; }
        public int? totalCount { get; set; }
        public string trichYeu { get; set; }
        public int? vanBanDenID { get; set; }
        public int? vanBanDenQuaMangID { get; set; }
        public int? vanBanDiID { get; set; }
        /// <summary>
        /// QuaTrinhID is a string here, while Quatrinh.quaTrinhID is an int?.
        /// </summary>
        public string QuaTrinhID { get; set; }




    }

    /// <summary>
    /// One Quatrinh entry. Only Lst_FileDinhKem notifies; every other member is a plain
    /// auto-property.
    /// </summary>
    public class Quatrinh : ObservableProperty
    {
        public string butPhe { get; set; }
        public string butPheRieng { get; set; }
        public int? chucVuID { get; set; }
        public DateTime? createdDate { get; set; }
        public int? createdUserID { get; set; }
        /// <summary>
        /// daDoc and isLeaf are strings, while traLai and xuLyCuoi are non-nullable bools that
        /// default to false.
        /// </summary>
        public string daDoc { get; set; }
        public string danhSachDinhKem { get; set; }
        public DateTime? hanXuLy { get; set; }
        public string isLeaf { get; set; }
        public DateTime? lastUpdDate { get; set; }
        public int? lastUpdUserID { get; set; }
        public string lichSu { get; set; }
        public string loaiVanBan { get; set; }
        public string loaiXuLy { get; set; }
        public string lyDoTreHan { get; set; }
        public DateTime? ngayChuyen { get; set; }
        public int? nguoiChuyenID { get; set; }
        public int? nguoiDuocUyQuyenID { get; set; }
        public string nguoiXuLy { get; set; }
        public int? nguoiXuLyID { get; set; }
        public string noiDungXuLy { get; set; }
        public int? parentID { get; set; }
        public int? quaTrinhID { get; set; }
        public string tenLoaiXuLy { get; set; }
        public string tenPhongBan { get; set; }
        public string tenVietTat { get; set; }
        public int? totalCount { get; set; }
        public bool traLai { get; set; }
        public string trangThai { get; set; }
        public int? vanBanID { get; set; }
        public bool xuLyCuoi { get; set; }


        /// <summary>
        /// Holds the attachment list alongside the danhSachDinhKem string, and notifies only when
        /// the list reference is replaced.
        /// </summary>
        List<Models.DashBoard.VanBan.FileDinhKem> _lstFileDinhKem;
        public List<Models.DashBoard.VanBan.FileDinhKem> Lst_FileDinhKem
        {
            get { return _lstFileDinhKem; }
            set { SetProperty(ref _lstFileDinhKem, value); }
        }
    }

    public class RootObject
    {
        public Vanban vanban { get; set; }
        public List<Quatrinh> quatrinh { get; set; }
        /// <summary>
        /// Nullable counterparts of the model's int login IDs.
        /// </summary>
        public int? userIDLogin { get; set; }
        public int? donViIDLogin { get; set; }
    }


}
