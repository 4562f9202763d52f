namespace ApiServer
{
    /// <summary>
    /// Chat: conversations and messages.
    /// </summary>
    public static class ChatEndpoints
    {
        public static void Map(WebApplication app)
        {
            // One history row (the app's LichSuModel) per conversation of userID that has a message.
            app.Api("GetAllMessage", (a, db) =>
            {
                int me = a.I("userID");
                var rows = new List<object>();
                foreach (var g in db.ChatGroups.Where(g => !g.IsDelete && g.Members.Contains(me)))
                {
                    var messages = db.ChatMessages.Where(m => m.groupId == g.groupId && !m.IsDelete).OrderBy(m => m.MessageID).ToList();
                    if (messages.Count == 0)
                        continue;
                    var last = messages[^1];
                    var partner = g.groupCode == "6" ? db.User(g.Members.FirstOrDefault(id => id != me)) : null;
                    rows.Add(new
                    {
                        g.groupId, g.groupCode, g.groupName,
                        messageid = last.MessageID, message = last.Message, imgFlag = int.TryParse(last.MessageType, out int t) ? t : 0,
                        createDate = last.CreateDate.ToString("dd/MM/yyyy HH:mm:ss"),
                        senderid = (long)last.senderID,
                        receiverid = g.groupCode == "6" ? string.Join(",", g.Members) : "",
                        FullName = partner?.HoTen ?? g.groupName,
                        Avatar = partner != null ? partner.Avatar : "group.png",
                        unReadCount = messages.Count(m => m.senderID != me && !IsViewer(m, me)),
                        FlagIDGroup = g.ID, donviID = g.donviID.ToString(), createdUserid = (long)g.CreatedUserID, NotExist = 1,
                    });
                }
                return rows;
            });

            // The users of the unit with a device signed in.
            app.Api("GetListUserOnline", (a, db) =>
            {
                int donvi = a.I("donviID");
                var online = db.DeviceTokens.Where(d => d.Online).Select(d => d.UserID).ToHashSet();
                return db.Users.Where(u => !u.IsDeleted && u.DonViID == donvi && online.Contains(u.UserID)).Select(u => ListUser(db, u)).ToList();
            });
        }

        /// <summary>
        /// A user as the app's ListUser.
        /// </summary>
        public static object ListUser(Store db, User u) => new
        {
            id = u.UserID, userID = u.UserID, u.UserName, FullName = u.HoTen, u.Avatar, u.Email, SDT = u.SoDT,
            TenPhongBan = db.PhongBan.FirstOrDefault(p => p.PhongBanID == u.PhongBanID)?.TenPhongBan,
            TenChucVu = db.ChucVu.FirstOrDefault(c => c.id == u.ChucVuID)?.tenChucVu,
        };

        /// <summary>
        /// Whether userID is in the message's comma-terminated Viewer list.
        /// </summary>
        public static bool IsViewer(ChatMessage m, int userID) => ("," + m.Viewer).Contains("," + userID + ",");
    }
}
