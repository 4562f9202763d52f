namespace CyviRo.Models.timkiem
{
    /// <summary>
    /// A user of a department, as the search's specialist picker lists it; TenDonVi holds the
    /// user's name (the picker shows TenDonVi).
    /// </summary>
    public class NguoiDung_ByDonViPhongBan_Model
    {
        public int NguoiDungID { get; set; }
        public string TenDonVi { get; set; }
    }
}
