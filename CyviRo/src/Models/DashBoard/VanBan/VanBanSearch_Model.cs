/*
 * Groups a document type string, a list of incoming-document rows (LstVanBanModel), a list of
 * outgoing rows (VanBanDi_Model), and the logged-in user and unit IDs.
 */
using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.VanBan
{
    public class VanBanSearch_Model
    {
        public string loaiVanBan { get; set; }
        public List<LstVanBanModel> vbden { get; set; }
        public List<VanBanDi_Model> vbdi { get; set; }

        public long UserIDLogin { get; set; }
        public long DonViIDLogin { get; set; }
    }
}
