namespace ApiServer
{
    /// <summary>
    /// Document search, important tasks and the report catalogue.
    /// </summary>
    public static class SearchEndpoints
    {
        public static void Map(WebApplication app)
        {
            // Document types in use.
            app.Api("Get_ListLoaiVanBan", (a, db) =>
            {
                var rows = db.LoaiVanBan.Where(l => l.Used && !l.IsDeleted).ToList();
                return rows.Select(l => new
                {
                    l.LoaiVanBanID, l.MaLoaiVanBan, l.TenLoaiVanBan, l.MoTa, Used = l.Used.ToString(), IsDeleted = l.IsDeleted.ToString(),
                    TotalCount = rows.Count,
                }).ToList();
            });

            // The users of department phongBanID in unit donviID; TenDonVi is the user's name.
            app.Api("GetDanhSachNguoiDungByPhongBan", (a, db) =>
            {
                int phongBanID = a.I("phongBanID"), donViID = a.I("donviID");
                return db.Users.Where(u => u.PhongBanID == phongBanID && u.DonViID == donViID && !u.IsDeleted)
                    .Select(u => new { NguoiDungID = u.UserID, TenDonVi = u.HoTen }).ToList();
            });
        }
    }
}
