/*
 * Option row with a nullable Value plus a display Text and TenVietTat.
 */
namespace CyviRo.Models.DashBoard.ChiDao
{
    public class DanhMuc_Lst
    {
        public long? Value { get; set; }
        public string TenVietTat { get; set; }
        public string Text { get; set; }
    }
}
