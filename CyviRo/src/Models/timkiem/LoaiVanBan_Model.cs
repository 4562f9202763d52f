/*
 * Plain data holder with settable properties and no logic. IsDeleted and Used are strings rather
 * than booleans, and CreatedUserID is the only nullable number.
 */
namespace CyviRo.Models.timkiem
{
    public class LoaiVanBan_Model
    {
        public int? CreatedUserID { get; set; }
        public string IsDeleted { get; set; }
        public int LoaiVanBanID { get; set; }
        public string MaLoaiVanBan { get; set; }
        public string MoTa { get; set; }
        public string TenLoaiVanBan { get; set; }
        public int TotalCount { get; set; }
        public string Used { get; set; }
        public int VPCP_LoaiVanBan { get; set; }
    }
}
