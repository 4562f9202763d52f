using System;

namespace CyviRo.Models.LichCongTac
{
    /// <summary>
    /// An important task with its reminder: the server's ID also marks its device calendar event
    /// (the event's Location).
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
