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

            // Documents of unit donviID, a page (pageIndex from 1) of 10, newest first: incoming for
            // loaiVanBan "I" (vbden), else outgoing (vbdi). The number and the summary contain the
            // texts given; the date (arrival; issue, or drafting while not issued) lies between
            // tuNgay and denNgay (dd/MM/yyyy); a department or user matches the steps of an incoming
            // document and the drafting department or drafter of an outgoing one.
            app.Api("TimKiemVanBan", (a, db) =>
            {
                int donViID = a.I("donviID"), page = Math.Max(1, a.I("pageIndex"));
                int? phongBanID = a.N("phongBanID"), nguoiXuLyID = a.N("nguoiXuLyID"), loaiVanBanID = a.N("loaiVanBanID");
                string so = a.S("soKyHieu"), trichYeu = a.S("trichYeu"), coQuan = a.S("coQuanID"), loai = a.S("loaiVanBan");
                DateTime? tu = Day(a.S("tuNgay")), den = Day(a.S("denNgay"));
                string loaiTen(int id) => db.LoaiVanBan.FirstOrDefault(l => l.LoaiVanBanID == id)?.TenLoaiVanBan;
                if (loai == "I")
                {
                    var rows = db.VanBanDen.Where(v => v.DonViID == donViID && Has(v.SoKyHieu, so) && Has(v.TrichYeu, trichYeu)
                            && (tu == null || v.NgayDen >= tu) && (den == null || v.NgayDen < den.Value.AddDays(1))
                            && (phongBanID == null || db.QuaTrinh.Any(q => q.VanBanDenID == v.VanBanDenID && q.PhongBanNhanID == phongBanID))
                            && (nguoiXuLyID == null || db.QuaTrinh.Any(q => q.VanBanDenID == v.VanBanDenID && q.NguoiXuLyID == nguoiXuLyID))
                            && (loaiVanBanID == null || v.LoaiVanBanID == loaiVanBanID)
                            && (string.IsNullOrEmpty(coQuan) || v.NoiPhatHanhID.ToString() == coQuan || Has(db.NoiPhatHanh.FirstOrDefault(n => n.ID == v.NoiPhatHanhID)?.Ten, coQuan)))
                        .OrderByDescending(v => v.NgayDen).ToList();
                    return new
                    {
                        loaiVanBan = loai, UserIDLogin = a.I("userID"), DonViIDLogin = donViID, vbdi = (object)null,
                        vbden = rows.Skip((page - 1) * 10).Take(10).Select(v => new
                        {
                            v.VanBanDenID, VanBanID = v.VanBanDenID, SoDen = v.SoDen.ToString(), SoVanBan = v.SoKyHieu, v.NgayDen, v.NgayVanBan, v.TrichYeu,
                            v.LoaiVanBanID, TenLoaiVanBan = loaiTen(v.LoaiVanBanID), v.MaDoKhan, v.TenDoKhan, v.TenDoMat, v.HanXuLy, v.IsVanBanChiDao,
                            v.NoiPhatHanhID, TenNoiPhatHanh = db.NoiPhatHanh.FirstOrDefault(n => n.ID == v.NoiPhatHanhID)?.Ten,
                            TenNoiPhatHanhApp = db.NoiPhatHanh.FirstOrDefault(n => n.ID == v.NoiPhatHanhID)?.Ten,
                            TrangThai = v.KetThuc ? "Đã kết thúc" : "Đang xử lý", DanhSachDinhKem = Files(db, v.DinhKem), TotalCount = rows.Count,
                        }).ToList(),
                    };
                }
                var di = db.VanBanDi.Where(v => v.DonViID == donViID && Has(v.SoPhatHanh, so) && Has(v.TrichYeu, trichYeu)
                        && (tu == null || (v.NgayPhatHanh ?? v.NgaySoan) >= tu) && (den == null || (v.NgayPhatHanh ?? v.NgaySoan) < den.Value.AddDays(1))
                        && (phongBanID == null || v.DonViSoanID == phongBanID) && (nguoiXuLyID == null || v.NguoiSoanID == nguoiXuLyID)
                        && (loaiVanBanID == null || v.LoaiVanBanID == loaiVanBanID))
                    .OrderByDescending(v => v.NgayPhatHanh ?? v.NgaySoan).ToList();
                return new
                {
                    loaiVanBan = loai, UserIDLogin = a.I("userID"), DonViIDLogin = donViID, vbden = (object)null,
                    vbdi = di.Skip((page - 1) * 10).Take(10).Select(v => new
                    {
                        v.VanBanDiID, v.DonViID, v.DonViSoanID, DonViSoan = db.PhongBan.FirstOrDefault(p => p.PhongBanID == v.DonViSoanID)?.TenPhongBan,
                        v.NguoiSoanID, NguoiSoan = db.User(v.NguoiSoanID)?.HoTen, v.NguoiKy, v.SoPhatHanh, v.NgaySoan,
                        NgayPhatHanh = v.NgayPhatHanh ?? DateTime.MinValue, HanXuLy = v.HanXuLy ?? DateTime.MinValue, v.TrichYeu, v.LoaiVanBanID,
                        TenLoaiVanBan = loaiTen(v.LoaiVanBanID), v.TenNoiNhan, v.GhiChu, TrangThai = v.NgayPhatHanh == null ? "Chờ phát hành" : "Đã phát hành",
                        DanhSachDinhKem = Files(db, v.DinhKem), TotalCount = di.Count,
                    }).ToList(),
                };
            });

            // Case files of unit donviID whose receipt number (or look-up code) contains soBienNhan,
            // received between tuNgay and denNgay (dd/MM/yyyy); a page of 10, newest first.
            app.Api("TimKiemHoSo", (a, db) =>
            {
                int donViID = a.I("donviID"), page = Math.Max(1, a.I("pageIndex"));
                string so = a.S("soBienNhan");
                DateTime? tu = Day(a.S("tuNgay")), den = Day(a.S("denNgay"));
                var rows = db.HoSo.Where(h => h.DonViID == donViID && (Has(h.SoBienNhan, so) || Has(h.MaTraCuu, so))
                        && (tu == null || h.NgayNhan >= tu) && (den == null || h.NgayNhan < den.Value.AddDays(1)))
                    .OrderByDescending(h => h.NgayNhan).ToList();
                var unit = db.DonVi.FirstOrDefault(d => d.DonViID == donViID);
                return rows.Skip((page - 1) * 10).Take(10).Select((h, i) => new
                {
                    h.HoSoID, STT = (page - 1) * 10 + i + 1, DonViNhanID = h.DonViID, unit?.TenDonVi, h.SoBienNhan, h.MaTraCuu, h.NguoiDungTenHoSo,
                    h.DiaChiDangKy, h.ThongTinLienLac, h.TenThuTuc, h.TenLinhVuc, NgayNhan = (DateTime?)h.NgayNhan, NgayHenTra = (DateTime?)h.NgayHenTra, h.TinhTrangHoSo, h.TrichYeu,
                }).ToList();
            });

            // The important tasks of userID (not deleted), earliest first; with ngayNhacNho
            // ("yyyy/MM/dd HH:mm:ss"), those that end on or after that day.
            app.Api("Menu_GetListNhacNho_TrongDiem", (a, db) =>
            {
                int userID = a.I("userID");
                DateTime? day = Time(a.S("ngayNhacNho"))?.Date;
                return db.CongViecTrongDiem.Where(c => c.UserID == userID && !c.IsDeleted && (day == null || c.NgayKetThuc >= day))
                    .OrderBy(c => c.NgayNhacNho)
                    .Select(c => new { c.ID, c.TieuDe, c.NoiDung, c.NgayNhacNho, c.NgayKetThuc }).ToList();
            });

            // A new important task of userID; its ID, or -1 without a title or valid dates.
            app.Api("ThemMoi_ListNhacNho_Ins", (a, db) =>
            {
                DateTime? start = Time(a.S("ngayNhacNho")), end = Time(a.S("ngayKetThuc"));
                if (string.IsNullOrWhiteSpace(a.S("tieuDe")) || start == null || end == null || db.User(a.I("userID")) == null)
                    return -1L;
                var task = new CongViecTrongDiem
                {
                    ID = db.CongViecTrongDiem.Select(c => c.ID).DefaultIfEmpty(0).Max() + 1, UserID = a.I("userID"), DonViID = a.I("donviID"),
                    TieuDe = a.S("tieuDe"), NoiDung = a.S("noiDung"), GhiChu = a.S("ghiChu"), NgayNhacNho = start.Value, NgayKetThuc = end.Value,
                };
                db.CongViecTrongDiem.Add(task);
                return task.ID;
            });

            // Changes a task of userID: 1, or -1 when it is not theirs or the values are not valid.
            app.Api("CongViecTrongDiemUpd", (a, db) =>
            {
                var task = db.CongViecTrongDiem.FirstOrDefault(c => c.ID.ToString() == a.S("id") && c.UserID == a.I("userID") && !c.IsDeleted);
                DateTime? start = Time(a.S("ngayNhacNho")), end = Time(a.S("ngayKetThuc"));
                if (task == null || string.IsNullOrWhiteSpace(a.S("tieuDe")) || start == null || end == null)
                    return -1;
                task.TieuDe = a.S("tieuDe");
                task.NoiDung = a.S("noiDung");
                task.GhiChu = a.S("ghiChu");
                task.NgayNhacNho = start.Value;
                task.NgayKetThuc = end.Value;
                return 1;
            });

            // Deletes a task of userID: 1, or -1 when it is not theirs.
            app.Api("XoaCongViecQuanTrong", (a, db) =>
            {
                var task = db.CongViecTrongDiem.FirstOrDefault(c => c.ID.ToString() == a.S("id") && c.UserID == a.I("userID") && !c.IsDeleted);
                if (task == null)
                    return -1;
                task.IsDeleted = true;
                return 1;
            });

            // The statistics and reports menu: the groups and the reports in use.
            app.Api("Get_ThongKeBaoCaoHome", (a, db) => new
            {
                danhSachLoaiChucNang = db.LoaiChucNang.Where(l => l.used).ToList(),
                danhSachChucNang = db.ChucNang.Where(c => c.used).ToList(),
            });
        }

        /// <summary>A dd/MM/yyyy date, or null.</summary>
        private static DateTime? Day(string s)
            => DateTime.TryParseExact(s, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d) ? d : null;

        /// <summary>A "yyyy/MM/dd HH:mm:ss" time, or null.</summary>
        private static DateTime? Time(string s)
            => DateTime.TryParseExact(s, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d) ? d : null;

        /// <summary>True when key is empty or text contains it, ignoring case.</summary>
        private static bool Has(string text, string key)
            => string.IsNullOrEmpty(key) || (text ?? "").Contains(key.Trim(), StringComparison.CurrentCultureIgnoreCase);

        /// <summary>Attachments as the client reads them: "FileID|TenFile☺FileID|TenFile".</summary>
        private static string Files(Store db, List<int> ids)
            => string.Join("☺", db.Files.Where(f => ids.Contains(f.FileID)).Select(f => f.FileID + "|" + f.TenFile));
    }
}
