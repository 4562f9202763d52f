namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// A person who can chair a meeting (Get_ListNguoiChuTri); the form shows HoTen, or
    /// NguoiChuTri when HoTen is empty.
    /// </summary>
    public class NguoiChuTri_Model
    {
        public long CanBoID { get; set; }
        public string HoTen { get; set; }
        public string NguoiChuTri { get; set; }
    }
}
