using System;

namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// An important task (reminder) of the signed-in user, as the server keeps it; its ID is the
    /// Location of the matching device calendar event.
    /// </summary>
    public class CongViecTrongDiem
    {
        public long ID { get; set; }
        public string TieuDe { get; set; }
        public string NoiDung { get; set; }
        public DateTime NgayNhacNho { get; set; }
        public DateTime NgayKetThuc { get; set; }
    }
}
