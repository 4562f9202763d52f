namespace ApiServer
{
    /// <summary>
    /// Dashboard statistics, pending work and reminders.
    /// </summary>
    public static class DashboardEndpoints
    {
        /// <summary>
        /// An open processing step of an incoming document with its handler, department, register
        /// and deadline. A directive item is one whose document is a directive (IsVanBanChiDao).
        /// </summary>
        public record Item(QuaTrinh Step, VanBanDen Doc, int XuLyID, int PhongBanID, DateTime? HanXuLy);

        /// <summary>The open steps of unit donViID's incoming documents ("0" or 0: every unit).</summary>
        public static List<Item> OpenSteps(Store db, int donViID, bool chiDaoOnly)
            => db.QuaTrinh.Where(q => !q.XuLyCuoi)
                .Select(q => (q, d: db.VanBanDen.FirstOrDefault(d => d.VanBanDenID == q.VanBanDenID)))
                .Where(x => x.d != null && !x.d.KetThuc && (donViID == 0 || x.d.DonViID == donViID) && (!chiDaoOnly || x.d.IsVanBanChiDao))
                .Select(x => new Item(x.q, x.d, x.q.NguoiXuLyID, x.q.PhongBanNhanID ?? db.User(x.q.NguoiXuLyID)?.PhongBanID ?? 0, x.q.HanXuLy))
                .ToList();

        /// <summary>"QH" overdue, "CH" within the deadline, "KH" without one.</summary>
        public static string Bucket(Item i) => i.HanXuLy == null ? "KH" : i.HanXuLy.Value.Date < DateTime.Today ? "QH" : "CH";

        /// <summary>The totals of the items and, when groups are given, one row per group.</summary>
        static object Tong(Store db, List<Item> items, IEnumerable<IGrouping<(int, int, int?), Item>> groups, Func<IGrouping<(int, int, int?), Item>, string> name)
        {
            var rows = (groups ?? Enumerable.Empty<IGrouping<(int, int, int?), Item>>()).Select((g, n) => new
            {
                STT = (long?)(n + 1), XuLy = name(g), XuLyID = g.Key.Item1, PhongBanID = g.Key.Item2, BoSoID = (long?)g.Key.Item3,
                TenBoSo = g.Key.Item3 == null ? null : db.BoSo.FirstOrDefault(b => b.BoSoID == g.Key.Item3)?.TenBoSo,
                ChuaXuLyConHan = (int?)g.Count(i => Bucket(i) == "CH"), ChuaXuLyKhongCoHan = (int?)g.Count(i => Bucket(i) == "KH"),
                ChuaXuLyQuaHan = (int?)g.Count(i => Bucket(i) == "QH"),
            }).ToList();
            return new
            {
                ConHan = items.Count(i => Bucket(i) == "CH"), QuaHan = items.Count(i => Bucket(i) == "QH"),
                KhongHan = items.Count(i => Bucket(i) == "KH"), Tong = items.Count, DanhSachXuLy = rows,
            };
        }

        static string TenPhongBan(Store db, int id) => db.PhongBan.FirstOrDefault(p => p.PhongBanID == id)?.TenPhongBan ?? "";

        static string TenBoSo(Store db, int? id) => db.BoSo.FirstOrDefault(b => b.BoSoID == id)?.TenBoSo ?? "";

        public static void Map(WebApplication app)
        {
            // The unit's directive items, per register.
            app.Api("getThongKeChiDaoNguon", (a, db) =>
            {
                var items = OpenSteps(db, a.I("donviID"), true);
                return Tong(db, items, items.GroupBy(i => (0, 0, (int?)i.Doc.BoSoID)), g => TenBoSo(db, g.Key.Item3));
            });

            // The directive items of the caller's department.
            app.Api("getThongKeChiDaoPhongXuLy", (a, db) =>
            {
                int phong = a.I("phongBanID");
                return Tong(db, OpenSteps(db, a.I("donviID"), true).Where(i => i.PhongBanID == phong).ToList(), null, null);
            });

            // "SO": the unit's directive items per department; otherwise the department's per handler.
            app.Api("getThongKeChiDaoPhongXuLy_DanhSach", (a, db) =>
            {
                var items = OpenSteps(db, a.I("donviID"), true);
                if (a.S("phanQuyen") == "SO")
                    return Tong(db, items, items.GroupBy(i => (0, i.PhongBanID, (int?)null)), g => TenPhongBan(db, g.Key.Item2));
                int phong = a.I("phongBanID");
                items = items.Where(i => i.PhongBanID == phong).ToList();
                return Tong(db, items, items.GroupBy(i => (i.XuLyID, i.PhongBanID, (int?)null)), g => db.User(g.Key.Item1)?.HoTen ?? "");
            });

            // The directive items the caller handles.
            app.Api("getThongKeChiDaoCuaToi", (a, db) =>
            {
                int user = a.I("userID");
                return Tong(db, OpenSteps(db, a.I("donviID"), true).Where(i => i.XuLyID == user).ToList(), null, null);
            });

            // The caller's directive items per department and register.
            app.Api("getThongKeChiDaoCuaToi_DanhSach", (a, db) =>
            {
                int user = a.I("userID");
                var items = OpenSteps(db, a.I("donviID"), true).Where(i => i.XuLyID == user).ToList();
                return Tong(db, items, items.GroupBy(i => (i.XuLyID, i.PhongBanID, (int?)i.Doc.BoSoID)), g => TenBoSo(db, g.Key.Item3));
            });

            // Open incoming steps to handle ("1", the steps the incoming list shows) of the unit ("SO",
            // rows per department) or of the caller's department (rows per handler); counts as strings.
            app.Api("getThongKeVanBanDen", (a, db) =>
            {
                bool so = a.S("phanQuyen") == "SO";
                int phong = a.I("phongBanID");
                var items = OpenSteps(db, a.I("donviID"), false).Where(i => (so || i.PhongBanID == phong) && i.Step.LoaiXuLy == "1").ToList();
                var rows = items.GroupBy(i => so ? (0, i.PhongBanID) : (i.XuLyID, i.PhongBanID)).Select((g, n) => new
                {
                    stt = (n + 1).ToString(), phongBanID = g.Key.Item2.ToString(), xuLyID = g.Key.Item1.ToString(),
                    xuLy = so ? TenPhongBan(db, g.Key.Item2) : db.User(g.Key.Item1)?.HoTen ?? "",
                    chuaXuLy = g.Count().ToString(), chuaXuLyConHan = g.Count(i => Bucket(i) == "CH").ToString(),
                    chuaXuLyQuaHan = g.Count(i => Bucket(i) == "QH").ToString(),
                    daXuLyDungHan = "0", daXuLyTreHan = "0", daXuLyTruocHan = "0", nhanTrongKy = "0", tonTruoc = "0", tongGiaiQuyet = "0",
                }).ToList();
                int qh = items.Count(i => Bucket(i) == "QH"), ch = items.Count(i => Bucket(i) == "CH");
                return new { lstDonVi = rows, intQuaHan = qh, intConHan = ch, intTong = qh + ch, userIDLogin = a.I("userID"), donViIDLogin = a.I("donviID") };
            });

            // Outgoing documents: "SO" one row per drafting department, otherwise per drafter of the
            // caller's department; TongCong counts those of the caller's department awaiting
            // publication (the list the total opens).
            app.Api("getThongKeVanBanDi", (a, db) => VanBanDi(a, db, a.S("phanQuyen") == "SO"));

            // The caller's department's outgoing documents per drafter.
            app.Api("getThongKeVanBanDi_Lst", (a, db) => VanBanDi(a, db, false));

            // The caller's open work: directives, incoming steps, steps still to annotate.
            app.Api("congViecChuaXuLy", (a, db) =>
            {
                int user = a.I("userID");
                var mine = OpenSteps(db, a.I("donviID"), false).Where(i => i.XuLyID == user).ToList();
                return new
                {
                    intChiDao = mine.Count(i => i.Doc.IsVanBanChiDao), intVanBan = mine.Count,
                    intButPhe = mine.Count(i => string.IsNullOrEmpty(i.Step.ButPhe)),
                    intHoSo = db.HoSo.Count(h => h.NguoiXuLyID == user && h.NgayHoanTat == null),
                };
            });

            // Approved meetings from today on that the user chairs or attends (by name in the
            // attendee text), as "dd/MM" and "HH:mm".
            app.Api("listNhacViec", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                if (u == null)
                    return new List<object>();
                return db.LichCongTac
                    .Where(l => !l.IsDeleted && !l.IsHoan && l.TrangThaiDuyet == 1 && l.DonViID == u.DonViID && l.NgayHop >= DateTime.Today
                        && (l.CanBoID_ChuTri == u.UserID || (l.ThanhPhanThamDu ?? "").Contains(u.HoTen)
                            || db.ChucVu.Any(c => c.id == u.ChucVuID && (l.ThanhPhanThamDu ?? "").Contains(c.tenChucVu))))
                    .OrderBy(l => l.NgayHop)
                    .Select(l => new
                    {
                        TieuDe = l.NoiDungCongViec, NgayHop = l.NgayHop.ToString("dd/MM"), GioHop = l.NgayHop.ToString("HH:mm"),
                        NguoiChuTri = db.User(l.CanBoID_ChuTri ?? 0)?.HoTen, l.ThanhPhanThamDu, l.NoiDungCongViec,
                        TenPhongHop = db.PhongHop.FirstOrDefault(p => p.Ma == l.PhongHopID)?.Ten, l.LichCongTacID,
                        strSangChieu = l.NgayHop.Hour < 12 ? "Sáng" : "Chiều",
                    })
                    .ToList<object>();
            });

            // The directive items behind a statistics tile: handler userID, unit donViID (a department
            // when capDoThongKe), register boSoID ("0": any); rows per department and register.
            app.Api("getListChiDao", (a, db) =>
            {
                int? user = Filter(a.S("userID")), unit = Filter(a.S("donViID")), boSo = Filter(a.S("boSoID"));
                bool phong = a.S("capDoThongKe") == "True";
                var items = OpenSteps(db, phong ? 0 : unit ?? 0, true)
                    .Where(i => (user == null || i.XuLyID == user) && (!phong || unit == null || i.PhongBanID == unit) && (boSo == null || i.Doc.BoSoID == boSo))
                    .ToList();
                return Tong(db, items, items.GroupBy(i => (0, i.PhongBanID, (int?)i.Doc.BoSoID)), g => TenPhongBan(db, g.Key.Item2));
            });

            // The directive documents of department donViID, register boSoID, handler nguoiXuLyID (else
            // userID for "T"), deadline state tinhTrang; newest first, pages of pageSize.
            app.Api("ThongKeChiDaoList", (a, db) =>
            {
                int? phong = Filter(a.S("donViID")), boSo = Filter(a.S("boSoID")), handler = Filter(a.S("nguoiXuLyID"));
                if (handler == null && a.S("loaiThongKe") == "T")
                    handler = Filter(a.S("userID"));
                string state = a.S("tinhTrang");
                int size = a.I("pageSize") > 0 ? a.I("pageSize") : 10, page = Math.Max(1, a.I("pageIndex"));
                var docs = OpenSteps(db, 0, true)
                    .Where(i => (phong == null || i.PhongBanID == phong) && (boSo == null || i.Doc.BoSoID == boSo) && (handler == null || i.XuLyID == handler)
                        && (string.IsNullOrEmpty(state) || state == "Tong" || Bucket(i) == state))
                    .GroupBy(i => i.Doc.VanBanDenID)
                    .OrderByDescending(g => g.First().Doc.NgayDen)
                    .ToList();
                return docs.Skip((page - 1) * size).Take(size).Select(g =>
                {
                    var i = g.First();
                    return new
                    {
                        TotalCount = (int?)docs.Count, i.Doc.VanBanDenID, SoDen = i.Doc.SoDen.ToString(), NgayDen = (DateTime?)i.Doc.NgayDen,
                        NoiPhatHanh = db.NoiPhatHanh.FirstOrDefault(n => n.ID == i.Doc.NoiPhatHanhID)?.Ten, NoiDung = i.Doc.TrichYeu,
                        NgayChiDao = (DateTime?)i.Step.NgayChuyen, i.HanXuLy, NguoiChiDao = db.User(i.Step.NguoiChuyenID)?.HoTen,
                        NguoiThucHien = string.Join(", ", g.Select(x => db.User(x.XuLyID)?.HoTen)),
                        TrangThai = i.Step.DaDoc ? "Đang xử lý" : "Chưa xử lý", i.Step.ButPhe, DinhKem = DinhKem(db, i.Doc.DinhKem),
                        SoVanBan = i.Doc.SoKyHieu, NgayVanBan = (DateTime?)i.Doc.NgayVanBan,
                    };
                }).ToList();
            });

            // Open case files: Method "NhacViec" the caller's; "HoSo_So" the unit's, of department
            // PhongBanID ("0": all); else type "ND<key>" of user user_PortalID, "PB<key>" of that
            // user's department, key Tong, QH (past the due date) or CH.
            app.Api("DanhSachHoSoCXL", (a, db) =>
            {
                string method = a.S("Method"), type = a.S("type") ?? "";
                int caller = a.I("userID"), portal = a.I("user_PortalID"), phong = a.I("PhongBanID");
                var user = db.User(portal);
                string key = type.Length > 2 ? type.Substring(2) : "Tong";
                return db.HoSo.Where(h => h.NgayHoanTat == null && h.DonViID == a.I("donviID")
                        && (method == "NhacViec" ? h.NguoiXuLyID == caller
                            : method == "HoSo_So" ? phong == 0 || h.PhongBanID == phong
                            : type.StartsWith("PB") ? h.PhongBanID == user?.PhongBanID : h.NguoiXuLyID == portal)
                        && (key == "Tong" || (key == "QH") == (h.NgayHenTra.Date < DateTime.Today)))
                    .OrderBy(h => h.NgayHenTra)
                    .Select(h => new
                    {
                        h.HoSoID, h.SoBienNhan, h.HoTen, h.DiaChi, h.TenThuTuc, h.TenLinhVuc, NgayNhan = h.NgayNhan.ToString("dd/MM/yyyy"),
                        NgayHenTra = h.NgayHenTra.ToString("dd/MM/yyyy"), NguoiXuLy = db.User(h.NguoiXuLyID)?.HoTen, h.TenTinhTrang,
                        SoNgayQuaHan = Math.Max(0, (DateTime.Today - h.NgayHenTra.Date).Days), h.PhongBanID, TenPhongBan = TenPhongBan(db, h.PhongBanID),
                        User_PortalID = h.NguoiXuLyID, h.DonViID,
                    })
                    .ToList();
            });

        }

        /// <summary>The value, or null for "0" and empty: the filters' "any".</summary>
        static int? Filter(string value) => int.TryParse(value, out int v) && v != 0 ? v : null;

        static string DinhKem(Store db, List<int> files)
            => string.Concat(files.Select(id => db.Files.FirstOrDefault(f => f.FileID == id)).Where(f => f != null).Select(f => f.FileID + "|" + f.TenFile + "☺"));

        static object VanBanDi(Args a, Store db, bool so)
        {
            int phong = a.I("phongBanID");
            return db.VanBanDi.Where(v => v.DonViID == a.I("donviID") && (so || v.DonViSoanID == phong))
                .GroupBy(v => so ? (v.DonViSoanID, 0) : (v.DonViSoanID, v.NguoiSoanID))
                .Select(g => new
                {
                    XuLyID = (long)g.Key.Item1, XuLy = so ? TenPhongBan(db, g.Key.Item1) : db.User(g.Key.Item2)?.HoTen ?? "",
                    NguoiSoanID = (long)g.Key.Item2, DaPhatHanh = g.Count(v => v.NgayPhatHanh != null), ChoPhatHanh = g.Count(v => v.NgayPhatHanh == null),
                    TongCong = g.Count(v => v.NgayPhatHanh == null && v.DonViSoanID == phong), UserIDLogin = (long)a.I("userID"), DonViIDLogin = (long)a.I("donviID"),
                })
                .ToList();
        }
    }
}
