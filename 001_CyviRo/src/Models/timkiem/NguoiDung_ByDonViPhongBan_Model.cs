namespace CyviRo.Models.timkiem
{
    /// <summary>
    /// A user of a department, as the search's specialist picker lists it (TenDonVi holds the
    /// user's name; the picker shows TenDonVi), and a user of the unit as the forwarding
    /// recipients list it (HoTen, with their department PhongBanID).
    /// </summary>
    public class NguoiDung_ByDonViPhongBan_Model
    {
        public int NguoiDungID { get; set; }
        public string TenDonVi { get; set; }
        public string HoTen { get; set; }
        public int? PhongBanID { get; set; }
    }
}
