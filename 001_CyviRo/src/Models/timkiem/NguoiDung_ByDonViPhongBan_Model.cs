namespace CyviRo.Models.timkiem
{
    /// <summary>
    /// A user of the unit with the department they belong to.
    /// </summary>
    public class NguoiDung_ByDonViPhongBan_Model
    {
        public int NguoiDungID { get; set; }
        public string HoTen { get; set; }
        public int? PhongBanID { get; set; }
    }
}
