/*
 * Registers account endpoints on the web application, each reading its arguments and working on
 * the Store it is given. Sign-in and password change decode base64 credentials with Decode and
 * match the user name without regard to case. A code made by guiMaXacNhan is checked by
 * KichHoatCode. updateUserSetting marks the token's device record as activated, finding or
 * creating that record through Device, so that userSetting can answer 2. The two history endpoints
 * only append an entry to the audit log.
 */
using System.Text;

namespace ApiServer
{
    /// <summary>
    /// Sign-in, device activation, device tokens, password and profile.
    /// </summary>
    public static class AccountEndpoints
    {
        private const string Prefix = "IXVITEC_";

        public static void Map(WebApplication app)
        {
            // username, password: base64 of "IXVITEC_" + the plain text. The user, or null.
            app.Api("CheckLogin", (a, db) =>
            {
                string name = Decode(a.S("username")), password = Decode(a.S("password"));
                var u = db.Users.FirstOrDefault(x => !x.IsDeleted && string.Equals(x.UserName, name, StringComparison.OrdinalIgnoreCase));
                if (u == null || u.Password != password)
                    return null;
                string avatar = db.PathOf(u.Avatar);
                return new
                {
                    u.UserID, DonViID = (int?)u.DonViID, u.PhongBanID, u.HoTen, u.PhanQuyen, u.SoDT, u.Email,
                    Avatar = u.Avatar != "profile.png" && File.Exists(avatar) ? Convert.ToBase64String(File.ReadAllBytes(avatar)) : "profile.png",
                };
            });

            // 0: profile never completed; 1: this device (token) is not activated; 2: ready.
            app.Api("userSetting", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                string token = a.S("token");
                if (u == null)
                    return -1;
                if (!u.ProfileCompleted)
                    return 0;
                return !string.IsNullOrEmpty(token) && db.DeviceTokens.Any(t => t.UserID == u.UserID && t.Token == token && t.Activated) ? 2 : 1;
            });

            app.Api("CheckMatKhauConHan", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                return u != null && DateTime.Now - u.PasswordChangedAt <= TimeSpan.FromDays(Store.PasswordDays);
            });

            // Makes a 6-digit code and "sends" it: the server console stands in for the text message.
            app.Api("guiMaXacNhan", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                if (u == null)
                    return 0;
                u.ActivationCode = Random.Shared.Next(0, 1000000).ToString("D6");
                u.ActivationExpires = DateTime.Now.AddMinutes(10);
                var sms = new Sms { UserID = u.UserID, Phone = a.S("soDienThoai"), Email = a.S("email"), Text = "activation code " + u.ActivationCode, Time = DateTime.Now };
                db.SmsOutbox.Add(sms);
                Console.WriteLine($"SMS to {sms.Phone} ({sms.Email}): {sms.Text}");
                return 1;
            });

            // 1 and the code is used up, or 0 (wrong or expired code).
            app.Api("KichHoatCode", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                string code = a.S("code")?.Trim();
                if (u == null || string.IsNullOrEmpty(code) || code != u.ActivationCode || DateTime.Now > u.ActivationExpires)
                    return 0;
                u.ActivationCode = null;
                return 1;
            });

            // Marks the device as activated, so that userSetting answers 2 for it.
            app.Api("updateUserSetting", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                if (u == null || string.IsNullOrEmpty(a.S("token")))
                    return 0;
                Device(db, u, a.S("token")).Activated = true;
                return 1;
            });

            // Registers the device (push target) and marks the user online; an empty token is ignored.
            app.Api("InsertToken", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                if (u == null || string.IsNullOrEmpty(a.S("token")))
                    return 0;
                var d = Device(db, u, a.S("token"));
                d.Online = true;
                d.LoginDate = DateTime.Now;
                return 1;
            });

            app.Api("RemoveUserOnline", (a, db) =>
            {
                foreach (var d in db.DeviceTokens.Where(t => t.UserID == a.I("userID") && t.Token == a.S("token")))
                    d.Online = false;
                return 1;
            });

            // userName, matKhauCu, matKhauMoi: base64 of the plain text (an "IXVITEC_" prefix is allowed).
            app.Api("DoiMatKhau", (a, db) =>
            {
                string name = Decode(a.S("userName")), oldPassword = Decode(a.S("matKhauCu")), newPassword = Decode(a.S("matKhauMoi"));
                var u = db.Users.FirstOrDefault(x => !x.IsDeleted && string.Equals(x.UserName, name, StringComparison.OrdinalIgnoreCase));
                if (u == null || u.Password != oldPassword || string.IsNullOrEmpty(newPassword))
                    return false;
                u.Password = newPassword;
                u.PasswordChangedAt = DateTime.Now;
                return true;
            });

            app.Api("LuuLichSuDoiMatKhau", (a, db) => Log(db, a, "DoiMatKhau"));

            // The avatar comes as an absolute address of a stored upload and is kept as "~/Uploads/...".
            app.Api("CapNhatThongTinUser", (a, db) =>
            {
                var u = db.User(a.I("userID"));
                if (u == null)
                    return 0;
                u.HoTen = string.IsNullOrWhiteSpace(a.S("fullName")) ? u.HoTen : a.S("fullName").Trim();
                u.Email = a.S("email") ?? u.Email;
                u.SoDT = a.S("soDienThoai") ?? u.SoDT;
                u.ChucVuID = a.N("chucVuID") ?? u.ChucVuID;
                u.PhongBanID = a.N("phongBanID") ?? u.PhongBanID;
                string avatar = a.S("urlAvatar");
                if (!string.IsNullOrEmpty(avatar))
                    u.Avatar = "~" + (Uri.TryCreate(avatar, UriKind.Absolute, out var uri) ? uri.AbsolutePath : "/" + avatar.TrimStart('~', '/'));
                u.ProfileCompleted = true;
                return 1;
            });

            app.Api("LuuLichSuDoiThongTinCaNhan", (a, db) => Log(db, a, "DoiThongTinCaNhan"));
        }

        /// <summary>
        /// base64 text without the "IXVITEC_" prefix, or null when it is not base64.
        /// </summary>
        private static string Decode(string base64)
        {
            try
            {
                string s = Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? ""));
                return s.StartsWith(Prefix) ? s.Substring(Prefix.Length) : s;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static DeviceToken Device(Store db, User u, string token)
        {
            var d = db.DeviceTokens.FirstOrDefault(t => t.UserID == u.UserID && t.Token == token);
            if (d == null)
                db.DeviceTokens.Add(d = new DeviceToken { UserID = u.UserID, UserName = u.UserName, Token = token, LoginDate = DateTime.Now });
            return d;
        }

        private static object Log(Store db, Args a, string action)
        {
            db.AuditLog.Add(new AuditLog { UserID = a.I("userID"), Action = action, Time = DateTime.Now });
            return 1;
        }
    }
}
