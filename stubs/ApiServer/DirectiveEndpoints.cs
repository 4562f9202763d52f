using System.Globalization;

namespace ApiServer
{
    /// <summary>
    /// Directives: lists, detail, create, edit, delete.
    /// </summary>
    public static class DirectiveEndpoints
    {
        public static void Map(WebApplication app)
        {
            // The caller's open steps of directive documents (the "CD" tile), newest first.
            app.Api("TK_getListThongKeChiDao", (a, db) =>
            {
                int userID = a.I("userID");
                return db.QuaTrinh.Where(q => q.NguoiXuLyID == userID && !q.XuLyCuoi)
                    .Select(q => (q, d: db.VanBanDen.FirstOrDefault(d => d.VanBanDenID == q.VanBanDenID)))
                    .Where(x => x.d != null && x.d.IsVanBanChiDao && !x.d.KetThuc)
                    .OrderByDescending(x => x.q.NgayChuyen)
                    .Select(x => new
                    {
                        x.q.QuaTrinhID, x.d.VanBanDenID, SoDen = x.d.SoDen.ToString(), NgayDen = (DateTime?)x.d.NgayDen,
                        NoiPhatHanh = db.NoiPhatHanh.FirstOrDefault(n => n.ID == x.d.NoiPhatHanhID)?.Ten,
                        NoiDung = x.d.TrichYeu, NgayChiDao = (DateTime?)x.q.NgayChuyen, x.q.HanXuLy,
                        NguoiChiDao = db.User(x.q.NguoiChuyenID)?.HoTen, NguoiThucHien = db.User(x.q.NguoiXuLyID)?.HoTen,
                        TrangThai = TrangThai(x.q.HanXuLy), x.q.ButPhe, DinhKem = Files(db, x.d.DinhKem),
                    })
                    .ToList();
            });

            // An incoming document with all its steps; the first steps carry the document's files.
            app.Api("getDetail_ButPheVanBan", (a, db) =>
            {
                var d = db.VanBanDen.FirstOrDefault(v => v.VanBanDenID == a.I("vanBanDenID"));
                var steps = d == null ? new List<QuaTrinh>() : db.QuaTrinh.Where(q => q.VanBanDenID == d.VanBanDenID).OrderBy(q => q.NgayChuyen).ToList();
                return new
                {
                    vanban = d == null ? null : new
                    {
                        vanBanDenID = (int?)d.VanBanDenID, d.DonViID, boSoID = (int?)d.BoSoID, soDen = d.SoDen.ToString(), soVanBan = d.SoKyHieu,
                        ngayDen = (DateTime?)d.NgayDen, ngayVanBan = (DateTime?)d.NgayVanBan, trichYeu = d.TrichYeu,
                        tenDonViPhatHanh = db.NoiPhatHanh.FirstOrDefault(n => n.ID == d.NoiPhatHanhID)?.Ten, hanXuLy = d.HanXuLy,
                        nguoiKy = d.NguoiKy, ghiChu = d.GhiChu, isVanBanChiDao = d.IsVanBanChiDao, ketThuc = d.KetThuc ? "True" : "False",
                        QuaTrinhID = steps.FirstOrDefault(q => q.NguoiXuLyID == a.I("userID") && !q.XuLyCuoi)?.QuaTrinhID.ToString(),
                    },
                    quatrinh = steps.Select(q => new
                    {
                        quaTrinhID = (int?)q.QuaTrinhID, vanBanID = (int?)q.VanBanDenID, parentID = q.ParentID, nguoiChuyenID = (int?)q.NguoiChuyenID,
                        nguoiXuLyID = (int?)q.NguoiXuLyID, nguoiXuLy = db.User(q.NguoiXuLyID)?.HoTen,
                        tenPhongBan = db.PhongBan.FirstOrDefault(p => p.PhongBanID == q.PhongBanNhanID)?.TenPhongBan,
                        loaiXuLy = q.LoaiXuLy, tenLoaiXuLy = q.LoaiXuLy == "1" ? "Xử lý" : q.LoaiXuLy == "2" ? "Phối hợp" : q.LoaiXuLy == "3" ? "Theo dõi" : null,
                        ngayChuyen = (DateTime?)q.NgayChuyen, createdDate = (DateTime?)q.NgayChuyen, lastUpdDate = (DateTime?)q.NgayChuyen,
                        hanXuLy = q.HanXuLy, butPhe = q.ButPhe, noiDungXuLy = q.NoiDungXuLy, daDoc = q.DaDoc ? "True" : "False", xuLyCuoi = q.XuLyCuoi,
                        danhSachDinhKem = q.ParentID == null ? Files(db, d.DinhKem) : "",
                    }).ToList(),
                    userIDLogin = a.I("userID"),
                    donViIDLogin = a.I("donviID"),
                };
            });

            // Directives of unit donviID that the caller gave or was given, created in
            // [tuNgay, denNgay], filtered by executing department and executor; newest first.
            app.Api("listChiDaoInsApp", (a, db) =>
            {
                int userID = a.I("userID"), donViID = a.I("donviID"), size = a.I("pageSize") > 0 ? a.I("pageSize") : 10;
                DateTime from = Day(a.S("tuNgay")) ?? DateTime.MinValue, to = Day(a.S("denNgay"))?.AddDays(1) ?? DateTime.MaxValue;
                int? phong = a.N("donViThucHienID"), nguoi = a.N("nguoiThucHienID");
                return db.ChiDao.Where(c => !c.IsDeleted && c.DonViID == donViID && (c.NguoiChiDaoID == userID || c.NguoiThucHienID == userID)
                        && c.CreatedDate >= from && c.CreatedDate < to
                        && (phong == null || phong == 0 || c.DonViThucHienID == phong) && (nguoi == null || c.NguoiThucHienID == nguoi))
                    .OrderByDescending(c => c.CreatedDate).ThenByDescending(c => c.ChiDaoID)
                    .Skip((Math.Max(a.I("pageIndex"), 1) - 1) * size).Take(size)
                    .Select(c => new
                    {
                        ChiDaoID = (long)c.ChiDaoID, c.ChiDaoParentID, LoaiChiDao = c.LoaiChiDao.ToString(), c.NoiDungCongViec,
                        TenNguoiChiDao = db.User(c.NguoiChiDaoID)?.HoTen, TenNguoiThucHien = Name(db, c.NguoiThucHienID),
                        TenNguoiDongThucHien = Name(db, c.NguoiDongThucHienID), TenDonViThucHien = Phong(db, c.DonViThucHienID),
                        TenDonViPhoiHop = Phong(db, c.DonViPhoiHopID), HanXuLy = c.HanXuLy?.ToString("dd/MM/yyyy"),
                        VanBanLienKet = db.VanBanDen.FirstOrDefault(d => d.VanBanDenID == c.VanBanLienKet)?.SoKyHieu,
                        ListFile = Files(db, c.DinhKem), TenTinhTrang = TinhTrang(db, c), CreatedDate = c.CreatedDate.ToString("dd/MM/yyyy"),
                        c.KetQuaXuLyCuoi,
                    })
                    .ToList();
            });

            // Pick lists: the unit's departments, or its users; [] for another kind.
            app.Api("getListDanhMuc", (a, db) =>
            {
                int donViID = a.I("donviID");
                if (a.S("loaiDanhMuc") == "DM_DonViThucHien")
                    return db.PhongBan.Where(p => p.DonViID == donViID)
                        .Select(p => new { Value = (long?)p.PhongBanID, Text = p.TenPhongBan, TenVietTat = p.MaPhongBan }).ToList();
                if (a.S("loaiDanhMuc") == "NguoiThucHienByDonVi")
                    return db.Users.Where(u => u.DonViID == donViID && !u.IsDeleted)
                        .Select(u => new { Value = (long?)u.UserID, Text = u.HoTen, TenVietTat = u.UserName }).ToList();
                return new List<object>();
            });

            // The directive's record with its names; HanXuLy in ISO form. null when unknown.
            app.Api("Get_ChiDaoDetail", (a, db) =>
            {
                var c = db.ChiDao.FirstOrDefault(x => x.ChiDaoID == a.I("chiDaoID") && !x.IsDeleted);
                if (c == null)
                    return null;
                return new
                {
                    ChiDaoID = (long)c.ChiDaoID, c.ChiDaoParentID, LoaiChiDao = (int?)c.LoaiChiDao, c.NoiDungCongViec,
                    NguoiChiDaoID = (long?)c.NguoiChiDaoID, TenNguoiChiDao = db.User(c.NguoiChiDaoID)?.HoTen,
                    DonViThucHienID = (long?)c.DonViThucHienID, TenDonViThucHien = Phong(db, c.DonViThucHienID),
                    NguoiThucHienID = (long?)c.NguoiThucHienID, TenNguoiThucHien = Name(db, c.NguoiThucHienID),
                    NguoiDongThucHienID = c.NguoiDongThucHienID?.ToString(), TenNguoiDongThucHien = Name(db, c.NguoiDongThucHienID),
                    DonViPhoiHopID = c.DonViPhoiHopID?.ToString(), TenDonViPhoiHop = Phong(db, c.DonViPhoiHopID),
                    HanXuLy = c.HanXuLy?.ToString("yyyy-MM-ddTHH:mm:ss"), HanXuLySo = c.HanXuLy,
                    TinhTrangID = (int?)c.TinhTrangID, TenTinhTrang = TinhTrang(db, c), CreatedUserID = (int?)c.CreatedUserID,
                    CreatedDate = c.CreatedDate.ToString("dd/MM/yyyy"), ListTepDinhKem = Files(db, c.DinhKem), c.KetQuaXuLyCuoi,
                };
            });

            // A new directive given by the caller, not yet processed: its id, or -1.
            app.Api("ThemMoiChiDao", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                if (u == null || string.IsNullOrWhiteSpace(a.S("noiDung")))
                    return -1;
                var c = new ChiDao
                {
                    ChiDaoID = db.ChiDao.Select(x => x.ChiDaoID).DefaultIfEmpty().Max() + 1, LoaiChiDao = 1,
                    DonViID = a.N("donviID") ?? u.DonViID, NguoiChiDaoID = u.UserID, CreatedUserID = u.UserID, CreatedDate = DateTime.Now, TinhTrangID = 1,
                };
                Fill(a, c);
                db.ChiDao.Add(c);
                return c.ChiDaoID;
            });

            app.Api("SuaChiDao", (a, db) =>
            {
                var c = db.ChiDao.FirstOrDefault(x => x.ChiDaoID == a.I("chiDaoID") && !x.IsDeleted);
                if (c == null || string.IsNullOrWhiteSpace(a.S("noiDung")))
                    return -1;
                Fill(a, c);
                return 1;
            });

            app.Api("XoaChiDao", (a, db) =>
            {
                var c = db.ChiDao.FirstOrDefault(x => x.ChiDaoID == a.I("chiDaoID") && !x.IsDeleted);
                if (c == null)
                    return -1;
                c.IsDeleted = true;
                return 1;
            });
        }

        /// <summary>The form's content, deadline ("HH:mm MM/dd/yyyy"), department and executor.</summary>
        static void Fill(Args a, ChiDao c)
        {
            c.NoiDungCongViec = a.S("noiDung");
            c.HanXuLy = DateTime.TryParseExact(a.S("hanXuLy"), "HH:mm MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var han) ? han : null;
            c.DonViThucHienID = a.N("donViThucHienID");
            c.NguoiThucHienID = a.N("nguoiThucHienID");
        }

        static DateTime? Day(string s)
            => DateTime.TryParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

        static string Name(Store db, int? userID) => userID == null ? null : db.User(userID.Value)?.HoTen;

        static string Phong(Store db, int? phongBanID) => db.PhongBan.FirstOrDefault(p => p.PhongBanID == phongBanID)?.TenPhongBan;

        static string TinhTrang(Store db, ChiDao c) => db.TinhTrangChiDao.FirstOrDefault(t => t.TinhTrangID == c.TinhTrangID)?.TenTinhTrang ?? "";

        /// <summary>A step's state by its deadline.</summary>
        static string TrangThai(DateTime? han) => han == null ? "Không có hạn" : han < DateTime.Today ? "Quá hạn" : "Còn hạn";

        /// <summary>Attachments as "FileID|Name☺FileID|Name".</summary>
        static string Files(Store db, List<int> ids)
            => string.Join("☺", ids.Select(id => db.Files.FirstOrDefault(f => f.FileID == id)).Where(f => f != null).Select(f => f.FileID + "|" + f.TenFile));
    }
}
