namespace CyviRo.Models.timkiem
{
    /// <summary>
    /// A user of the unit with the department they belong to. The search's specialist picker
    /// shows TenDonVi, which holds the user's name there.
    /// </summary>
    public class NguoiDung_ByDonViPhongBan_Model
    {
        public int NguoiDungID { get; set; }
        public string HoTen { get; set; }
        public string TenDonVi { get; set; }
        public int? PhongBanID { get; set; }
    }
}
