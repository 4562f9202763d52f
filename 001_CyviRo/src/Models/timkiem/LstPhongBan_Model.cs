namespace CyviRo.Models.timkiem
{
    /// <summary>
    /// A department of the signed-in user's unit, as the search's department picker and the
    /// forwarding recipients list it; TenDonVi holds the department's name. NguoiDungID is null:
    /// the row stands for the whole department.
    /// </summary>
    public class LstPhongBan_Model
    {
        public int PhongBanID { get; set; }
        public string TenDonVi { get; set; }
        public int? NguoiDungID { get; set; }
    }
}
