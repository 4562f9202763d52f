using System.Globalization;
using System.Text;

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
                        LichCongTacID = (long)l.LichCongTacID, NgayHop = l.NgayHop.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), GioHop = l.NgayHop.ToString("HH:mm"),
                        TieuDe = l.NoiDungCongViec, l.NoiDungCongViec, l.ThanhPhanThamDu,
                        NguoiChuTri = db.User(l.CanBoID_ChuTri ?? 0)?.HoTen,
                        // "" without a room: the app's calendar check reads the room name as text.
                        TenPhongHop = Place(db, l) ?? "",
                    })
                    .ToList();
            });

            // The unit's entries (personal ones aside) from today on, in every state.
            app.Api("Get_DanhSachDuyetLich", (a, db) =>
                Visible(db, a.I("donviID")).Where(l => !l.IsCaNhan && l.NgayHop >= DateTime.Today).OrderBy(l => l.NgayHop)
                    .Select(l => new
                    {
                        lichCongTacID = (long)l.LichCongTacID, ngayHop = l.NgayHop, gio = l.NgayHop.ToString("HH:mm"),
                        tenPhongHop = Place(db, l), nguoiChuTri = db.User(l.CanBoID_ChuTri ?? 0)?.HoTen,
                        phongBanDangKy = db.PhongBan.FirstOrDefault(p => p.PhongBanID == db.User(l.CreatedUserID)?.PhongBanID)?.TenPhongBan,
                        nguoiDangKy = db.User(l.CreatedUserID)?.HoTen,
                        tenLoaiLich = db.LoaiLich.FirstOrDefault(t => t.LoaiLichID == l.LoaiLichID)?.TenLoaiLich,
                        noiDungCongViec = l.NoiDungCongViec,
                        tinhTrang = l.IsHoan ? "Hoãn" : l.TrangThaiDuyet == 1 ? "Đã duyệt" : l.TrangThaiDuyet == 2 ? "Hủy duyệt"
                            : l.LyDoDoi != null ? "Chờ duyệt (đổi lịch: " + l.LyDoDoi + ")" : "Chờ duyệt",
                    })
                    .ToList());

            // trangThai 1 approves, 2 cancels the approval.
            app.Api("Get_DuyetLich", (a, db) => Change(db, a, l =>
            {
                l.TrangThaiDuyet = a.I("trangThai");
                l.NguoiDuyetID = a.I("userID");
            }));

            app.Api("Get_HoanLich", (a, db) => Change(db, a, l => l.IsHoan = true));

            app.Api("Get_XoaLich", (a, db) => Change(db, a, l => l.IsDeleted = true));

            // loai "0": the unit's users, grouped by department; "1": attendees from outside.
            app.Api("Get_ListThanhPhanDu", (a, db) => a.S("loai") == "1"
                ? db.ThanhPhanNgoai.Select(k => new { k.Ma, k.Ten, k.NameSort }).ToList()
                : db.Users.Where(u => u.DonViID == a.I("donviID") && !u.IsDeleted)
                    .Select(u => new { Ma = u.UserID.ToString(), Ten = u.HoTen, NameSort = db.PhongBan.FirstOrDefault(p => p.PhongBanID == u.PhongBanID)?.TenPhongBan })
                    .ToList());

            app.Api("Get_ListDiaDiem", (a, db) => db.PhongHop.Select(p => new { p.Ma, p.Ten }).ToList());

            // Who can chair: the unit's chair and vice chairs, the head of the office, department heads.
            app.Api("Get_ListNguoiChuTri", (a, db) =>
                db.Users.Where(u => u.DonViID == a.I("donviID") && !u.IsDeleted && u.ChucVuID <= 4)
                    .Select(u => new { CanBoID = (long)u.UserID, u.HoTen, NguoiChuTri = u.HoTen + " - " + db.ChucVu.FirstOrDefault(c => c.id == u.ChucVuID)?.tenChucVu })
                    .ToList());

            app.Api("Get_ListLichLamViecCua", (a, db) => db.LoaiLich.ToList());

            app.Api("Get_ChiTietLichCongTac", (a, db) =>
            {
                var l = Visible(db, a.I("donviID")).FirstOrDefault(x => x.LichCongTacID == a.I("lichCongTacID"));
                return l == null ? null : new
                {
                    LichCongTac = new { l.NgayHop, l.NoiDungCongViec, l.ChuanBi, DMPhongHopID = l.PhongHopID, CanBoID_ChuTri = (long?)l.CanBoID_ChuTri, LoaiLichID = (long)l.LoaiLichID },
                    l.ThanhPhanTrongID, l.ThanhPhanNgoaiID,
                };
            });

            // A new entry waits for approval; the reply is its id.
            app.Api("ThemMoiLichCongTac", (a, db) =>
            {
                var l = new LichCongTac { LichCongTacID = db.LichCongTac.Select(x => x.LichCongTacID).DefaultIfEmpty().Max() + 1, DonViID = a.I("donviID"), CreatedUserID = a.I("userID") };
                if (!Fill(db, a, l))
                    return -1;
                db.LichCongTac.Add(l);
                return l.LichCongTacID;
            });

            app.Api("SuaLichCongTac", (a, db) =>
            {
                var l = Visible(db, a.I("donviID")).FirstOrDefault(x => x.LichCongTacID == a.I("lichCongTacID"));
                return l != null && Fill(db, a, l) ? 1 : 0;
            });

            // New time and, when given, place, with the reason: the entry waits for approval again.
            app.Api("DoiLich", (a, db) =>
            {
                var l = Visible(db, a.I("donviID")).FirstOrDefault(x => x.LichCongTacID == a.I("lichCongTacID"));
                if (l == null || !DateTime.TryParseExact(a.S("ngayGio"), "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var ngay))
                    return -1;
                l.NgayHop = ngay;
                if (!string.IsNullOrEmpty(a.S("maDiaDiem")))
                    l.PhongHopID = a.S("maDiaDiem");
                l.LyDoDoi = a.S("lyDo");
                l.TrangThaiDuyet = 0;
                l.IsHoan = false;
                return 1;
            });

            // A personal entry of the caller, approved at once; the reply is its id.
            app.Api("DangKyLichCaNhan", (a, db) =>
            {
                if (!DateTime.TryParseExact(a.S("batDau"), "HH:mm MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var batDau)
                    || !DateTime.TryParseExact(a.S("ketThuc"), "HH:mm MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var ketThuc))
                    return -1;
                var l = new LichCongTac
                {
                    LichCongTacID = db.LichCongTac.Select(x => x.LichCongTacID).DefaultIfEmpty().Max() + 1, DonViID = a.I("donviID"), CreatedUserID = a.I("userID"),
                    NgayHop = batDau, NgayKetThuc = ketThuc, NoiDungCongViec = a.S("noiDung"), IsCaNhan = true, TrangThaiDuyet = 1,
                };
                db.LichCongTac.Add(l);
                return l.LichCongTacID;
            });

            // The weekly schedule as the app names it: LichCongTacTuan_{year}_{week}.pdf, the week
            // counted as the phone counts it (the current culture's week rule and first day). A PDF
            // of the unit's approved entries of that week, one line each.
            app.MapGet("/uploads/LCT/LichCongTacTuan_{year:int}_{week:int}.pdf", (int year, int week, Store db) =>
            {
                var dfi = DateTimeFormatInfo.CurrentInfo;
                List<string> lines;
                lock (db)
                    lines = db.LichCongTac.Where(l => !l.IsDeleted && !l.IsCaNhan && l.TrangThaiDuyet == 1 && !l.IsHoan && l.NgayHop.Year == year
                            && dfi.Calendar.GetWeekOfYear(l.NgayHop, dfi.CalendarWeekRule, dfi.FirstDayOfWeek) == week)
                        .OrderBy(l => l.NgayHop)
                        .Select(l => l.NgayHop.ToString("dd/MM/yyyy HH:mm") + "  " + l.NoiDungCongViec + (Place(db, l) is string p ? " - " + p : ""))
                        .ToList();
                lines.Insert(0, "Lich cong tac tuan " + week + " nam " + year);
                return Results.File(Pdf(lines), "application/pdf");
            });
        }

        static IEnumerable<LichCongTac> Visible(Store db, int donViID) => db.LichCongTac.Where(l => l.DonViID == donViID && !l.IsDeleted);

        static string Place(Store db, LichCongTac l) => db.PhongHop.FirstOrDefault(p => p.Ma == l.PhongHopID)?.Ten;

        /// <summary>The codes of a list written "A1,B2,".</summary>
        static string[] Codes(string list) => (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        /// <summary>Changes the unit's entry lichCongTacID: 1, or 0 when there is none.</summary>
        static int Change(Store db, Args a, Action<LichCongTac> change)
        {
            var l = Visible(db, a.I("donviID")).FirstOrDefault(x => x.LichCongTacID == a.I("lichCongTacID"));
            if (l == null)
                return 0;
            change(l);
            return 1;
        }

        /// <summary>
        /// The register / edit form's fields into the entry; the attendee text is made of the
        /// codes' names. False when the date is not "yyyy/MM/dd HH:mm".
        /// </summary>
        static bool Fill(Store db, Args a, LichCongTac l)
        {
            if (!DateTime.TryParseExact(a.S("ngayHop"), "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var ngay))
                return false;
            l.NgayHop = ngay;
            l.NoiDungCongViec = a.S("noiDung");
            l.ChuanBi = a.S("chuanBi");
            l.PhongHopID = string.IsNullOrEmpty(a.S("maDiaDiem")) ? null : a.S("maDiaDiem");
            l.CanBoID_ChuTri = a.N("canBoIDChuTri") is int c && c > 0 ? c : null;
            l.LoaiLichID = a.I("loaiLichID");
            l.ThanhPhanTrongID = a.S("thanhPhanTrong");
            l.ThanhPhanNgoaiID = a.S("thanhPhanNgoai");
            l.ThanhPhanThamDu = string.Join("; ", Codes(l.ThanhPhanTrongID).Select(m => db.User(int.TryParse(m, out int id) ? id : 0)?.HoTen)
                .Concat(Codes(l.ThanhPhanNgoaiID).Select(m => db.ThanhPhanNgoai.FirstOrDefault(k => k.Ma == m)?.Ten)).Where(n => n != null));
            return true;
        }

        /// <summary>A one-page PDF with the lines in Helvetica (letters without their accents).</summary>
        static byte[] Pdf(List<string> lines)
        {
            string Ascii(string s) => new string(s.Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD)
                .Where(ch => ch < 128 && ch != '(' && ch != ')' && ch != '\\').ToArray());
            string text = "BT /F1 11 Tf 40 800 Td 14 TL " + string.Concat(lines.Select(l => "(" + Ascii(l) + ") Tj T* ")) + "ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
