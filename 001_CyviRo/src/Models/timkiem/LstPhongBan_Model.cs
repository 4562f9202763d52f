namespace CyviRo.Models.timkiem
{
    /// <summary>
    /// A department of the signed-in user's unit, as the search's department picker lists it;
    /// TenDonVi holds the department's name.
    /// </summary>
    public class LstPhongBan_Model
    {
        public int PhongBanID { get; set; }
        public string TenDonVi { get; set; }
    }
}
