using System;
using CyviRo.Models.DashBoard.NhacViec;

namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// A work-schedule entry as LichCongTac(loai) returns it: the API fields are the reminder's;
    /// the date and the shortened attendee text are filled in by the schedule tab.
    /// </summary>
    public class LichCongLamViecModel : NhacViecModel
    {
        public DateTime ngayhopStr { get; set; }
        public string ThanhPhanThamDuRutGon { get; set; }
        public string TextXemThem { get; set; }
    }
}
