namespace ApiServer
{
    /// <summary>
    /// Work schedules: lists, register, approve, postpone, delete, change.
    /// </summary>
    public static class ScheduleEndpoints
    {
        public static void Map(WebApplication app)
        {
            // Approved, not postponed entries of unit donviID from this week's Monday on.
            // loaiLich "User": the caller chairs, attends, created or owns them; "PH": they are
            // chaired or created in department phongBanID; "DV": all of the unit.
            app.Api("LichCongTac", (a, db) =>
            {
                int userID = a.I("userID"), phongBanID = a.I("phongBanID");
                string loai = a.S("loaiLich");
                var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
                return Visible(db, a.I("donviID")).Where(l => l.TrangThaiDuyet == 1 && !l.IsHoan && l.NgayHop >= monday)
                    .Where(l => loai == "DV"
                        || (loai == "User" && (l.CanBoID_ChuTri == userID || l.CreatedUserID == userID || Codes(l.ThanhPhanTrongID).Contains(userID.ToString())))
                        || (loai == "PH" && new[] { l.CanBoID_ChuTri, l.CreatedUserID }.Any(id => db.User(id ?? 0)?.PhongBanID == phongBanID)))
                    .OrderBy(l => l.NgayHop)
                    .Select(l => new
                    {
                        LichCongTacID = (long)l.LichCongTacID, NgayHop = l.NgayHop.ToString("dd/MM/yyyy"), GioHop = l.NgayHop.ToString("HH:mm"),
                        TieuDe = l.NoiDungCongViec, l.NoiDungCongViec, l.ThanhPhanThamDu,
                        NguoiChuTri = db.User(l.CanBoID_ChuTri ?? 0)?.HoTen,
                        TenPhongHop = db.PhongHop.FirstOrDefault(p => p.Ma == l.PhongHopID)?.Ten,
                    })
                    .ToList();
            });
        }

        static IEnumerable<LichCongTac> Visible(Store db, int donViID) => db.LichCongTac.Where(l => l.DonViID == donViID && !l.IsDeleted);

        /// <summary>The codes of a list written "A1,B2,".</summary>
        static string[] Codes(string list) => (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }
}
