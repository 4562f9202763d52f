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

            // Open incoming steps of the unit ("SO", rows per department) or of the caller's department
            // (rows per handler); counts as strings.
            app.Api("getThongKeVanBanDen", (a, db) =>
            {
                bool so = a.S("phanQuyen") == "SO";
                int phong = a.I("phongBanID");
                var items = OpenSteps(db, a.I("donviID"), false).Where(i => so || i.PhongBanID == phong).ToList();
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
            // caller's department.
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
                    intButPhe = mine.Count(i => string.IsNullOrEmpty(i.Step.ButPhe)), intHoSo = 0,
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

        }

        static object VanBanDi(Args a, Store db, bool so)
        {
            int phong = a.I("phongBanID");
            return db.VanBanDi.Where(v => v.DonViID == a.I("donviID") && (so || v.DonViSoanID == phong))
                .GroupBy(v => so ? (v.DonViSoanID, 0) : (v.DonViSoanID, v.NguoiSoanID))
                .Select(g => new
                {
                    XuLyID = (long)g.Key.Item1, XuLy = so ? TenPhongBan(db, g.Key.Item1) : db.User(g.Key.Item2)?.HoTen ?? "",
                    NguoiSoanID = (long)g.Key.Item2, DaPhatHanh = g.Count(v => v.NgayPhatHanh != null), ChoPhatHanh = g.Count(v => v.NgayPhatHanh == null),
                    TongCong = g.Count(), UserIDLogin = (long)a.I("userID"), DonViIDLogin = (long)a.I("donviID"),
                })
                .ToList();
        }
    }
}
