using System;

namespace CyviRo.Models.DashBoard.VanBan
{
    /// <summary>
    /// An incoming or outgoing document as the detail page shows it; an incoming one has
    /// VanBanDenID, an outgoing one VanBanDiID.
    /// </summary>
    public class VanBanModel_Di_Den
    {
        public int VanBanDenID { get; set; }
        public int? VanBanDiID { get; set; }
        public string SoVanBan { get; set; }
        public DateTime? NgayVanBan { get; set; }
        public string HanXuLy { get; set; }
        public string TrichYeu { get; set; }
        public string TenDonViPhatHanh { get; set; }
        public string TenNoiNhan { get; set; }
        public string GhiChu { get; set; }
        public string NoiDungXuLy { get; set; }
    }
}
