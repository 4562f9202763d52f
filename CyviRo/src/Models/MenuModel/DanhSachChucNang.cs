/*
 * Holds menu data on two levels: DanhSachChucNang items, DanhSachLoaiChucNang groups that each
 * carry a child item list, and ThongKeBaoCaoModel, which keeps a flat item list beside the group
 * list. Items and groups both carry a maLoaiChucNang string. Only the group list and each group's
 * IsShowList and child list are set through SetProperty from ObservableProperty; the rest are
 * plain auto-properties.
 */
using System.Collections.Generic;

namespace CyviRo.Models.MenuModel
{
    public class DanhSachChucNang
    {
        public int id { get; set; }
        public string maChucNang { get; set; }
        public string tenChucNang { get; set; }
        public string maLoaiChucNang { get; set; }
        public string urlImage { get; set; }
        public string urlIframe { get; set; }
        public bool used { get; set; }
        public int type { get; set; }
    }

    public class DanhSachLoaiChucNang : ObservableProperty
    {
        public int id { get; set; }
        public string maLoaiChucNang { get; set; }
        public string tenLoaiChucNang { get; set; }

        bool _IsShowList;
        public bool IsShowList
        {
            get { return _IsShowList; }
            set { SetProperty(ref _IsShowList, value); }
        }

        /// <summary>
        /// Only assigning a new list goes through SetProperty; adding to or removing from the
        /// existing list never calls this setter.
        /// </summary>
        List<DanhSachChucNang> _danhSachChucNang_con;
        public List<DanhSachChucNang> danhSachChucNang_con
        {
            get { return _danhSachChucNang_con; }
            set { SetProperty(ref _danhSachChucNang_con, value); }
        }

        public bool used { get; set; }
    }

    public class ThongKeBaoCaoModel : ObservableProperty
    {
        public List<DanhSachChucNang> danhSachChucNang { get; set; }
        /// <summary>
        /// This backing field is public, so assigning it directly skips SetProperty, unlike
        /// assigning danhSachLoaiChucNang.
        /// </summary>
        public List<DanhSachLoaiChucNang> _danhSachLoaiChucNang;
        public List<DanhSachLoaiChucNang> danhSachLoaiChucNang 
        {
            get { return _danhSachLoaiChucNang; }
            set { SetProperty(ref _danhSachLoaiChucNang, value); }
        }
    }
}
