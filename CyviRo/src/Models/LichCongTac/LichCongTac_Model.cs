using System;

namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// The entry inside Detail_LichCongTac; the ids select the place, chair and schedule type in
    /// the edit form's pickers.
    /// </summary>
    public class LichCongTac_Model
    {
        public DateTime NgayHop { get; set; }
        public string NoiDungCongViec { get; set; }
        public string ChuanBi { get; set; }
        public string DMPhongHopID { get; set; }
        public long? CanBoID_ChuTri { get; set; }
        public long LoaiLichID { get; set; }
    }
}
