namespace ApiServer
{
    /// <summary>
    /// The unit's directory: contacts and positions.
    /// </summary>
    public static class ContactEndpoints
    {
        public static void Map(WebApplication app)
        {
            // Every user of unit donviID, the caller included, with the names of department,
            // position and unit.
            app.Api("DownLoadDanhBa", (a, db) =>
            {
                int donViID = a.I("donviID");
                var unit = db.DonVi.FirstOrDefault(d => d.DonViID == donViID);
                return db.Users.Where(u => u.DonViID == donViID && !u.IsDeleted)
                    .Select(u => new
                    {
                        u.UserID, FullName = u.HoTen, UrlImage = u.Avatar, SDT = u.SoDT, SoDienThoai = u.SoDT, u.Email,
                        u.ChucVuID, u.PhongBanID, DonViId = (int?)u.DonViID,
                        TenPhongBan = db.PhongBan.FirstOrDefault(p => p.PhongBanID == u.PhongBanID)?.TenPhongBan,
                        TenChucVu = db.ChucVu.FirstOrDefault(c => c.id == u.ChucVuID)?.tenChucVu,
                        unit?.TenDonVi,
                    })
                    .OrderBy(c => c.PhongBanID).ThenBy(c => c.FullName)
                    .ToList();
            });

            // The position catalogue (loaiDanhMuc DM_CHUCVU); intThanhVien counts the positions'
            // holders in unit donviID.
            app.Api("GetListChucVu", (a, db) =>
            {
                string loai = a.S("loaiDanhMuc");
                if (!string.IsNullOrEmpty(loai) && loai != "DM_CHUCVU")
                    return new List<object>();
                int donViID = a.I("donviID");
                return db.ChucVu.Select(c => new
                {
                    c.id, c.maChucVu, c.tenChucVu, Value = (long?)c.id, Text = c.tenChucVu, TenVietTat = c.maChucVu,
                    intThanhVien = db.Users.Count(u => u.ChucVuID == c.id && u.DonViID == donViID && !u.IsDeleted),
                }).ToList();
            });

            // The departments of unit donviID, as ListDonVi rows: ID and DonViID are the
            // department's id, intPhongBan its number of users.
            app.Api("GetListdonVi", (a, db) =>
            {
                int donViID = a.I("donviID");
                return db.PhongBan.Where(p => p.DonViID == donViID)
                    .Select(p => new
                    {
                        ID = p.PhongBanID, DonViID = p.PhongBanID, MaDonVi = p.MaPhongBan, TenDonVi = p.TenPhongBan,
                        intPhongBan = db.Users.Count(u => u.PhongBanID == p.PhongBanID && !u.IsDeleted),
                        db.DonVi.FirstOrDefault(d => d.DonViID == donViID)?.Quan,
                    }).ToList();
            });
        }
    }
}
