namespace CyviRo.Models.timkiem
{
    /// <summary>
    /// A department of the unit; TenDonVi is its name. NguoiDungID is null: the row stands for
    /// the whole department.
    /// </summary>
    public class LstPhongBan_Model
    {
        public int PhongBanID { get; set; }
        public string TenDonVi { get; set; }
        public int? NguoiDungID { get; set; }
    }
}
