using System.Globalization;
using System.Text.Json;

namespace ApiServer
{
    /// <summary>
    /// Incoming and outgoing documents, their handling, annotations and forwarding.
    /// </summary>
    public static class DocumentEndpoints
    {
        static readonly Dictionary<string, string> TenLoaiXuLy = new() { ["1"] = "Xử lý", ["2"] = "Phối hợp", ["3"] = "Theo dõi" };

        /// <summary>"0", empty or absent: no filter.</summary>
        static int? Filter(Args a, string name) => a.N(name) is int v && v != 0 ? v : null;

        static string TrangThai(QuaTrinh q) => q.XuLyCuoi ? "Đã xử lý"
            : q.HanXuLy < DateTime.Today ? "Quá hạn" : q.DaDoc ? "Đang xử lý" : "Chưa xử lý";

        /// <summary>A document's attachments as "FileID|TenFile☺…".</summary>
        static string DinhKem(Store db, List<int> ids)
            => string.Join("☺", db.Files.Where(f => ids.Contains(f.FileID)).Select(f => f.FileID + "|" + f.TenFile));

        /// <summary>A page of the query's rows, each carrying the total.</summary>
        static List<Dictionary<string, object>> Page(Args a, List<Dictionary<string, object>> rows)
        {
            int size = a.N("pageSize") ?? 10, page = Math.Max(1, a.I("pageIndex"));
            var result = rows.Skip((page - 1) * size).Take(size).ToList();
            result.ForEach(r => r["TotalCount"] = rows.Count);
            return result;
        }

        /// <summary>An incoming document's row for a handling step, as the lists read it.</summary>
        public static Dictionary<string, object> Row(Store db, QuaTrinh q)
        {
            var v = db.VanBanDen.First(d => d.VanBanDenID == q.VanBanDenID);
            return new Dictionary<string, object>
            {
                ["QuaTrinhID"] = q.QuaTrinhID, ["VanBanID"] = v.VanBanDenID, ["VanBanDenID"] = v.VanBanDenID, ["SoDen"] = v.SoDen.ToString(),
                ["SoVanBan"] = v.SoKyHieu, ["NgayDen"] = v.NgayDen, ["NgayVanBan"] = v.NgayVanBan, ["TrichYeu"] = v.TrichYeu,
                ["TenNoiPhatHanhApp"] = db.NoiPhatHanh.FirstOrDefault(n => n.ID == v.NoiPhatHanhID)?.Ten, ["HanXuLy"] = q.HanXuLy,
                ["ButPhe"] = q.ButPhe, ["LoaiXuLy"] = q.LoaiXuLy, ["TenLoaiXuLy"] = TenLoaiXuLy.GetValueOrDefault(q.LoaiXuLy ?? ""),
                ["NguoiXuLyID"] = q.NguoiXuLyID, ["NguoiChuyenID"] = q.NguoiChuyenID, ["NguoiChuyen"] = db.User(q.NguoiChuyenID)?.HoTen,
                ["NgayChuyen"] = q.NgayChuyen, ["TrangThai"] = TrangThai(q), ["DanhSachDinhKem"] = DinhKem(db, v.DinhKem),
                ["IsVanBanChiDao"] = v.IsVanBanChiDao, ["LoaiVanBan"] = "VanBanDen",
            };
        }

        public static void Map(WebApplication app)
        {
            // Incoming documents by handling step, or outgoing documents by issue state; newest
            // first, a page of pageSize.
            app.Api("listVanBanCXL", (a, db) =>
            {
                int donViID = a.I("donviID");
                string loaiVanBan = a.S("loaiVanBan"), trangThai = a.S("trangThai");
                int? phongBan = Filter(a, "phongBanID"), nguoiXuLy = Filter(a, "nguoiXuLyID");
                if (loaiVanBan == "VanBanDi")
                    return Page(a, db.VanBanDi.Where(v => v.DonViID == donViID && (trangThai == "DPH") == (v.NgayPhatHanh != null)
                            && (phongBan == null || v.DonViSoanID == phongBan) && (nguoiXuLy == null || v.NguoiSoanID == nguoiXuLy))
                        .OrderByDescending(v => v.NgaySoan)
                        .Select(v => new Dictionary<string, object>
                        {
                            ["VanBanID"] = v.VanBanDiID, ["VanBanDiID"] = v.VanBanDiID, ["SoPhatHanh"] = v.SoPhatHanh, ["NgayPhatHanh"] = v.NgayPhatHanh,
                            ["NgaySoan"] = v.NgaySoan, ["NguoiKy"] = v.NguoiKy, ["TenNoiNhan"] = v.TenNoiNhan, ["HoTen"] = db.User(v.NguoiSoanID)?.HoTen,
                            ["TrichYeu"] = v.TrichYeu, ["HanXuLy"] = v.HanXuLy, ["LoaiVanBan"] = "VanBanDi",
                            ["TrangThai"] = v.NgayPhatHanh == null ? "Chờ phát hành" : "Đã phát hành", ["DanhSachDinhKem"] = DinhKem(db, v.DinhKem),
                        }).ToList());

                string loaiXuLy = a.S("loaiXuLy");
                int handler = nguoiXuLy ?? a.I("userID");
                bool all = a.S("isCheckClickTong") == "True";
                return Page(a, db.QuaTrinh.Where(q =>
                    {
                        var v = db.VanBanDen.First(d => d.VanBanDenID == q.VanBanDenID);
                        bool open = !q.XuLyCuoi;
                        return v.DonViID == donViID && (all || q.NguoiXuLyID == handler) && (phongBan == null || q.PhongBanNhanID == phongBan)
                            && (loaiXuLy == "4" ? q.XuLyCuoi : open && (string.IsNullOrEmpty(loaiXuLy) || q.LoaiXuLy == loaiXuLy))
                            && (trangThai == "CH" ? open && q.HanXuLy >= DateTime.Today
                                : trangThai == "QH" ? open && q.HanXuLy < DateTime.Today
                                : trangThai == "KH" ? q.HanXuLy == null : true);
                    })
                    .OrderByDescending(q => q.NgayChuyen).Select(q => Row(db, q)).ToList());
            });

            // A document's detail: vbden for "I", vbdi for "O", and its attachments; null when unknown.
            app.Api("getDetail_VanBan", (a, db) =>
            {
                int id = a.I("vanBanID");
                if (a.S("loaiVanBan") == "O")
                {
                    var d = db.VanBanDi.FirstOrDefault(v => v.VanBanDiID == id);
                    return d == null ? null : new
                    {
                        vbdi = new
                        {
                            VanBanDiID = d.VanBanDiID, SoVanBan = d.SoPhatHanh, NgayVanBan = d.NgayPhatHanh, HanXuLy = d.HanXuLy?.ToString("dd/MM/yyyy"), d.TrichYeu, d.TenNoiNhan, d.GhiChu,
                            TenDonViPhatHanh = db.PhongBan.FirstOrDefault(p => p.PhongBanID == d.DonViSoanID)?.TenPhongBan,
                        },
                        fileVB = Files(db, d.DinhKem),
                    };
                }
                var v = db.VanBanDen.FirstOrDefault(x => x.VanBanDenID == id);
                return v == null ? null : new
                {
                    vbden = new
                    {
                        v.VanBanDenID, SoVanBan = v.SoKyHieu, v.NgayVanBan, HanXuLy = v.HanXuLy?.ToString("dd/MM/yyyy"), v.TrichYeu, v.GhiChu,
                        TenDonViPhatHanh = db.NoiPhatHanh.FirstOrDefault(n => n.ID == v.NoiPhatHanhID)?.Ten,
                        NoiDungXuLy = db.QuaTrinh.Where(q => q.VanBanDenID == id && !string.IsNullOrEmpty(q.NoiDungXuLy))
                            .OrderByDescending(q => q.LastUpdDate).FirstOrDefault()?.NoiDungXuLy,
                    },
                    fileVB = Files(db, v.DinhKem),
                };
            });

            // The handling history of an incoming document, oldest first (an outgoing one has none).
            app.Api("getQuaTrinh_VanBan", (a, db) =>
            {
                int id = a.I("vanBanID");
                return db.QuaTrinh.Where(q => a.S("loaiVanBan") != "O" && q.VanBanDenID == id).OrderBy(q => q.NgayChuyen)
                    .Select(q => new
                    {
                        quaTrinhID = q.QuaTrinhID, parentID = q.ParentID, vanBanID = q.VanBanDenID, nguoiXuLyID = q.NguoiXuLyID,
                        nguoiXuLy = db.User(q.NguoiXuLyID)?.HoTen ?? db.PhongBan.FirstOrDefault(p => p.PhongBanID == q.PhongBanNhanID)?.TenPhongBan,
                        tenPhongBan = db.PhongBan.FirstOrDefault(p => p.PhongBanID == q.PhongBanNhanID)?.TenPhongBan,
                        loaiXuLy = q.LoaiXuLy, tenLoaiXuLy = TenLoaiXuLy.GetValueOrDefault(q.LoaiXuLy ?? ""), ngayChuyen = q.NgayChuyen,
                        hanXuLy = q.HanXuLy, butPhe = q.ButPhe, noiDungXuLy = q.NoiDungXuLy, trangThai = TrangThai(q), xuLyCuoi = q.XuLyCuoi,
                        lastUpdDate = q.LastUpdDate,
                    }).ToList();
            });

            // The caller's note on their latest open step of the document.
            app.Api("goSaveXuLyVanBan", (a, db) =>
            {
                var q = db.QuaTrinh.Where(x => x.VanBanDenID == a.I("vanBanID") && x.NguoiXuLyID == a.I("userID") && !x.XuLyCuoi)
                    .OrderByDescending(x => x.NgayChuyen).FirstOrDefault();
                if (q == null)
                    return -1;
                q.NoiDungXuLy = a.S("noiDung");
                q.LastUpdDate = DateTime.Now;
                return q.QuaTrinhID;
            });

            // Finishes a step with its final note.
            app.Api("goSaveKetThucVanBan", (a, db) =>
            {
                var q = db.QuaTrinh.FirstOrDefault(x => x.QuaTrinhID == a.I("quaTrinhID"));
                if (q == null)
                    return -1;
                q.NoiDungXuLy = a.S("noiDung");
                q.XuLyCuoi = true;
                q.LastUpdDate = DateTime.Now;
                return 1;
            });

            app.Api("loadDoiDung", (a, db) =>
            {
                var q = db.QuaTrinh.FirstOrDefault(x => x.QuaTrinhID == a.I("quaTrinhID"));
                return q == null ? null : new { quaTrinhID = q.QuaTrinhID, vanBanID = q.VanBanDenID, noiDungXuLy = q.NoiDungXuLy, butPhe = q.ButPhe, hanXuLy = q.HanXuLy };
            });

            // The step's opinion (its annotation) and deadline.
            app.Api("GetYKXL", (a, db) =>
            {
                var q = db.QuaTrinh.FirstOrDefault(x => x.QuaTrinhID == a.I("quaTrinhID"));
                return new { ykxl = q?.ButPhe ?? "", hanxuly = q?.HanXuLy };
            });

            // Today plus soNgay working days.
            app.Api("autoAddDate", (a, db) =>
            {
                var d = DateTime.Today;
                for (int n = a.I("soNgay"); n > 0; )
                {
                    d = d.AddDays(1);
                    if (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday)
                        n--;
                }
                return d;
            });

            // Forwarding: a child step per recipient, the annotation (also the forwarded step's,
            // when it had none), and the text message or e-mail to the recipients when asked.
            app.Api("Save_VanBanDenChuyen", (a, db) =>
            {
                var step = db.QuaTrinh.FirstOrDefault(x => x.QuaTrinhID == a.I("quaTrinhID"));
                if (step == null)
                    return -1;
                DateTime? han = DateTime.TryParseExact(a.S("hanXuLy"), "HH:mm MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var h) ? h : null;
                var made = new List<QuaTrinh>();
                foreach (var (field, loai) in new[] { ("thamMuu", "1"), ("phoiHop", "2"), ("theoDoi", "3") })
                    foreach (var r in JsonSerializer.Deserialize<Dictionary<string, string>>(a.S(field) ?? "{}") ?? new())
                    {
                        var q = new QuaTrinh
                        {
                            QuaTrinhID = db.QuaTrinh.Max(x => x.QuaTrinhID) + 1, VanBanDenID = step.VanBanDenID, ParentID = step.QuaTrinhID,
                            NguoiChuyenID = a.I("userID"), NguoiXuLyID = int.TryParse(r.Key, out int u) ? u : 0,
                            PhongBanNhanID = int.TryParse(r.Value, out int p) ? p : null, LoaiXuLy = loai, NgayChuyen = DateTime.Now,
                            HanXuLy = han, ButPhe = a.S("noiDung"),
                        };
                        db.QuaTrinh.Add(q);
                        made.Add(q);
                    }
                if (string.IsNullOrEmpty(step.ButPhe))
                    step.ButPhe = a.S("noiDung");
                db.ButPhe.Add(new ButPhe
                {
                    ButPheID = db.ButPhe.Select(b => b.ButPheID).DefaultIfEmpty().Max() + 1, VanBanDenID = step.VanBanDenID, QuaTrinhID = step.QuaTrinhID,
                    UserID = a.I("userID"), NoiDung = a.S("noiDung"), Ngay = DateTime.Now, Image = string.IsNullOrEmpty(a.S("urlButPhe")) ? null : a.S("urlButPhe"),
                });
                string trichYeu = db.VanBanDen.First(v => v.VanBanDenID == step.VanBanDenID).TrichYeu;
                foreach (var u in made.Select(q => db.User(q.NguoiXuLyID)).Where(u => u != null))
                {
                    if (a.S("isGuiTinNhan") == "True")
                        db.SmsOutbox.Add(new Sms { UserID = u.UserID, Phone = u.SoDT, Text = trichYeu, Time = DateTime.Now });
                    if (a.S("isGuiHopThu") == "True")
                        db.SmsOutbox.Add(new Sms { UserID = u.UserID, Email = u.Email, Text = trichYeu, Time = DateTime.Now });
                }
                return made.Count;
            });

            // The caller's open steps that wait for their annotation (no ButPhe yet), newest first.
            app.Api("listButPheVanBanCXL", (a, db) => Page(a, db.QuaTrinh
                .Where(q => q.NguoiXuLyID == a.I("userID") && !q.XuLyCuoi && string.IsNullOrEmpty(q.ButPhe))
                .OrderByDescending(q => q.NgayChuyen).Select(q => Row(db, q)).ToList()));

            // The annotations of day ngay made by the caller or on documents handed to them.
            app.Api("DanhSachButPhe", (a, db) =>
            {
                int user = a.I("userID");
                DateTime.TryParse(a.S("ngay"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var ngay);
                return db.ButPhe.Where(b => b.Ngay.Date == ngay.Date
                        && (b.UserID == user || db.QuaTrinh.Any(q => q.VanBanDenID == b.VanBanDenID && q.NguoiXuLyID == user)))
                    .OrderByDescending(b => b.Ngay)
                    .Select(b =>
                    {
                        var v = db.VanBanDen.First(d => d.VanBanDenID == b.VanBanDenID);
                        return new
                        {
                            b.ButPheID, VanBanID = v.VanBanDenID, b.QuaTrinhID, UserIDButPhe = b.UserID, TenNguoiButPhe = db.User(b.UserID)?.HoTen,
                            NoiDungButPhe = b.NoiDung, NgayButPhe = b.Ngay, SoVanBan = v.SoKyHieu, v.NgayVanBan, v.TrichYeu,
                            LoaiVanBan = db.LoaiVanBan.FirstOrDefault(l => l.LoaiVanBanID == v.LoaiVanBanID)?.TenLoaiVanBan,
                            TenDonViPhatHanh = db.NoiPhatHanh.FirstOrDefault(n => n.ID == v.NoiPhatHanhID)?.Ten, DanhSachDinhKem = DinhKem(db, v.DinhKem),
                        };
                    }).ToList();
            });

            // Forwarding recipients: the unit's departments, and its users.
            app.Api("ListPhongBan", (a, db) => db.PhongBan.Where(p => p.DonViID == a.I("donviID"))
                .Select(p => new { p.PhongBanID, TenDonVi = p.TenPhongBan, NguoiDungID = (int?)null }).ToList());

            app.Api("GetDanhSachNguoiDung", (a, db) => db.Users.Where(u => u.DonViID == a.I("donviID") && !u.IsDeleted)
                .Select(u => new { NguoiDungID = u.UserID, u.HoTen, u.PhongBanID }).ToList());
        }

        static object Files(Store db, List<int> ids)
            => db.Files.Where(f => ids.Contains(f.FileID)).Select(f => new { FileID = f.FileID.ToString(), f.TenFile }).ToList();
    }
}
