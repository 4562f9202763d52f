/*
 * Menu entries. DangXuat is fixed at -1, so the others take 0 through 6 in declaration order.
 */
namespace CyviRo.Models.Setting
{
    public enum MenuItemType
    {
        TrangChu,
        ThongKe_BaoCao,
        DanhSachChiDao,
        DanhSachButPhe,
        CongViecQuanTrong,
        DuyetLich,
        DangKyLich,
        DangXuat = -1
    }
}
