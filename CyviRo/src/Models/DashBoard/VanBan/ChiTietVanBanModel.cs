using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.VanBan
{
    /// <summary>
    /// A document's detail: vbden for an incoming document or vbdi for an outgoing one (the other
    /// is null), and its attachments.
    /// </summary>
    public class ChiTietVanBanModel
    {
        public VanBanModel_Di_Den vbden { get; set; }
        public VanBanModel_Di_Den vbdi { get; set; }
        public List<TEPDINHKEM> fileVB { get; set; }
    }
}
