/*
 * Plain data holders for dashboard reminders. NhacViecModel carries a scheduled item's title,
 * date, time, chair, participants, content and room, all as strings. CongViecChuaXuLyModel holds
 * four nullable counts. PikerReminder and PikerRecurring pair an ID and display name with a
 * TimeSpan or a string value.
 */
using System;

namespace CyviRo.Models.DashBoard.NhacViec
{
    public class NhacViecModel
    {
        public String TieuDe { get; set; }
        public String NgayHop { get; set; }
        public String GioHop { get; set; }
        public String NguoiChuTri { get; set; }
        public String ThanhPhanThamDu { get; set; }
        public String NoiDungCongViec { get; set; }
        public String TenPhongHop { get; set; }
        public long LichCongTacID { get; set; }
        public String strSangChieu { get; set; }
    }
    public class CongViecChuaXuLyModel
    {
        /// <summary>
        /// The counts are nullable, so a missing count stays null rather than 0, and readers must
        /// tell the two apart.
        /// </summary>
        public Nullable<Int32> intChiDao { get; set; }
        public Nullable<Int32> intHoSo { get; set; }
        public Nullable<Int32> intVanBan { get; set; }
        public Nullable<Int32> intButPhe { get; set; }
    }

    public class PikerReminder
    {
        public int ID { get; set; }
        public string DisplayName { get; set; }
        public TimeSpan Time { get; set; }
        public string Loai { get; set; }
    }

    public class PikerRecurring
    {
        public int ID { get; set; }
        public string DisplayName { get; set; }
        public string Value { get; set; }
    }
}
