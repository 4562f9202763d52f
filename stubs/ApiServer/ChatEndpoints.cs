using System.Text.Json.Nodes;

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

            // Twenty messages, newest first, from the offset PageNumber: of the private group of
            // userID and toUserID (groupCode "6"), else of groupId.
            app.Api("GetListMessageByUserID", (a, db) =>
            {
                int me = a.I("userID"), to = a.I("toUserID");
                long groupId = a.I("groupId");
                if (a.S("groupCode") == "6" && to > 0)
                    groupId = Private(db, me, to)?.groupId ?? 0;
                return db.ChatMessages.Where(m => m.groupId == groupId && groupId != 0)
                    .OrderByDescending(m => m.CreateDate).ThenByDescending(m => m.MessageID)
                    .Skip(a.I("PageNumber")).Take(a.N("PageSize") ?? 20)
                    .Select(m => new
                    {
                        m.MessageID, m.Message, m.MessageType, senderID = (long)m.senderID, FullName = db.User(m.senderID)?.HoTen,
                        Avatar = db.User(m.senderID)?.Avatar, m.CreateDate, Viewer = string.Concat(Readers(m).Select(v => v + ",")), m.IsDelete,
                        ViewerNumber = Readers(m).Count(),
                    }).ToList();
            });

            // The private group of userID and toUserID, made when missing.
            app.Api("Insert_GroupPrivate", (a, db) =>
            {
                int me = a.I("userID"), to = a.I("toUserID");
                if (db.User(me) == null || db.User(to) == null)
                    return null;
                var g = Private(db, me, to);
                if (g == null)
                {
                    g = new ChatGroup
                    {
                        groupId = db.ChatGroups.Select(x => x.groupId).DefaultIfEmpty(0).Max() + 1, groupName = "", groupCode = "6",
                        CreatedUserID = me, donviID = db.User(me).DonViID, Members = new List<int> { me, to },
                    };
                    db.ChatGroups.Add(g);
                }
                return new
                {
                    g.groupId, ListUserName = db.User(me).UserName + "," + db.User(to).UserName,
                    Token = string.Join(",", db.DeviceTokens.Where(d => d.UserID == to && d.Online).Select(d => d.Token)),
                };
            });

            // A private message into groupId, which must hold both users.
            app.Api("InsertMessages", (a, db) =>
            {
                int me = a.I("userID"), to = a.I("toUserID");
                var g = db.ChatGroups.FirstOrDefault(x => x.groupId == a.I("groupId") && !x.IsDelete);
                if (g == null || !g.Members.Contains(me) || !g.Members.Contains(to))
                    return null;
                return Insert(db, a, g, new List<int> { to });
            });

            // A message into a group (-1: every user of the unit) for its members, or for the ids of
            // listUserId when given.
            app.Api("InsertMessageInGroup", (a, db) =>
            {
                int me = a.I("userID");
                long groupId = a.I("groupId");
                var g = groupId == -1
                    ? new ChatGroup { groupId = -1, groupCode = "2", Members = db.Users.Where(u => u.DonViID == a.I("donviID") && !u.IsDeleted).Select(u => u.UserID).ToList() }
                    : db.ChatGroups.FirstOrDefault(x => x.groupId == groupId && !x.IsDelete);
                if (g == null)
                    return null;
                var ids = Ids(a.S("listUserId")).ToList();
                return Insert(db, a, g, (ids.Count > 0 ? ids : g.Members).Where(id => id != me).ToList());
            });

            // Marks my message deleted: "1", or "" when it is not mine or not in that group.
            app.Api("DeleteMessage", (a, db) =>
            {
                var m = db.ChatMessages.FirstOrDefault(x => x.MessageID == a.I("messageID") && x.groupId == a.I("groupId"));
                if (m == null || m.senderID != a.I("userID"))
                    return "";
                m.IsDelete = true;
                return "1";
            });

            // userID has seen every message of the group.
            app.Api("UpdateMessageUnRead", (a, db) =>
            {
                int me = a.I("userID");
                foreach (var m in db.ChatMessages.Where(m => m.groupId == a.I("groupId") && m.senderID != me && !IsViewer(m, me)))
                    m.Viewer += me + ",";
                return 1;
            });

            // The personal groups (groupCode "2") userID is in.
            app.Api("GetListGroup", (a, db) =>
                db.ChatGroups.Where(g => !g.IsDelete && g.groupCode == "2" && g.Members.Contains(a.I("userID"))).Select(Group).ToList());

            // userID's group with department phongBanID and all its users, made when missing.
            app.Api("CreateGroupDonVi", (a, db) =>
            {
                int me = a.I("userID"), pb = a.I("phongBanID");
                if (db.User(me) == null || !db.PhongBan.Any(p => p.PhongBanID == pb))
                    return null;
                var g = db.ChatGroups.FirstOrDefault(x => !x.IsDelete && x.groupCode == "2" && x.ID == pb && x.CreatedUserID == me);
                if (g == null)
                {
                    g = new ChatGroup
                    {
                        groupId = db.ChatGroups.Select(x => x.groupId).DefaultIfEmpty(0).Max() + 1, groupName = a.S("groupName"), groupCode = "2",
                        ID = pb, CreatedUserID = me, donviID = db.User(me).DonViID,
                        Members = db.Users.Where(u => u.PhongBanID == pb && !u.IsDeleted).Select(u => u.UserID).Append(me).Distinct().ToList(),
                    };
                    db.ChatGroups.Add(g);
                }
                return Group(g);
            });

            // Makes a group (groupId 0) of userID and listUserId, or renames a group userID is in and
            // sets its members to those.
            app.Api("InsertGroupCaNhan", (a, db) =>
            {
                int me = a.I("userID");
                var members = Ids(a.S("listUserId")).Append(me).Distinct().ToList();
                var g = db.ChatGroups.FirstOrDefault(x => x.groupId == a.I("groupId") && !x.IsDelete);
                if (a.I("groupId") == 0)
                {
                    g = new ChatGroup
                    {
                        groupId = db.ChatGroups.Select(x => x.groupId).DefaultIfEmpty(0).Max() + 1, groupCode = a.S("groupCode") ?? "2",
                        CreatedUserID = me, donviID = db.User(me)?.DonViID ?? 0,
                    };
                    db.ChatGroups.Add(g);
                }
                else if (g == null || !g.Members.Contains(me))
                    return null;
                g.groupName = a.S("groupName");
                g.Members = members;
                return Group(g);
            });

            // Sets a work group's members to userID and listUserId.
            app.Api("EditGroupCongViec", (a, db) =>
            {
                var g = db.ChatGroups.FirstOrDefault(x => x.groupId == a.I("groupId") && !x.IsDelete);
                if (g == null)
                    return null;
                g.Members = Ids(a.S("listUserId")).Append(a.I("userID")).Distinct().ToList();
                return Group(g);
            });

            app.Api("GetInfoGroup", (a, db) =>
            {
                var g = db.ChatGroups.FirstOrDefault(x => x.groupId == a.I("groupId") && !x.IsDelete);
                return g == null ? null : new
                {
                    ThongBao = (long)g.CreatedUserID, g.IsDelete, Exixts = g.Members.Contains(a.I("userID")) ? 1 : 0, SoLuong = g.Members.Count,
                    ListUserID = string.Concat(g.Members.Select(m => m + ",")),
                };
            });

            app.Api("GetListUserByGroupId_ListUser", (a, db) =>
            {
                var g = db.ChatGroups.FirstOrDefault(x => x.groupId == a.I("groupId") && !x.IsDelete);
                return g?.Members.Select(db.User).Where(u => u != null).Select(u => ListUser(db, u, g)).ToList();
            });

            // userID leaves the group.
            app.Api("MoveGroup", (a, db) =>
            {
                var g = db.ChatGroups.FirstOrDefault(x => x.groupId == a.I("groupId") && !x.IsDelete);
                return g != null && g.Members.Remove(a.I("userID"));
            });

            // The work group of a document or directive (groupCode, ID), made when missing with userID
            // and the users of the document's processing steps.
            app.Api("CheckGroupCongViec", (a, db) =>
            {
                int me = a.I("userID");
                string code = a.S("groupCode");
                long id = a.I("ID");
                if (db.User(me) == null || id <= 0)
                    return null;
                var g = db.ChatGroups.FirstOrDefault(x => !x.IsDelete && x.groupCode == code && x.ID == id);
                if (g == null)
                {
                    var steps = code == "5" ? new List<QuaTrinh>() : db.QuaTrinh.Where(q => q.VanBanDenID == id).ToList();
                    g = new ChatGroup
                    {
                        groupId = db.ChatGroups.Select(x => x.groupId).DefaultIfEmpty(0).Max() + 1, groupName = a.S("groupName"), groupCode = code,
                        ID = id, CreatedUserID = me, donviID = db.User(me).DonViID,
                        Members = steps.SelectMany(q => new[] { q.NguoiChuyenID, q.NguoiXuLyID }).Prepend(me).Where(u => u > 0).Distinct().ToList(),
                    };
                    db.ChatGroups.Add(g);
                }
                return Group(g);
            });

            // GetInfoGroup's reply for groupId, or for the work group (groupCode, ID flagGroup) when groupId <= 0.
            app.Api("GetAllInfoGroup", (a, db) =>
            {
                var g = db.ChatGroups.FirstOrDefault(x => !x.IsDelete && (a.I("groupId") > 0 ? x.groupId == a.I("groupId")
                    : x.groupCode == a.S("groupCode") && x.ID == a.I("flagGroup")));
                return g == null ? null : new
                {
                    ThongBao = (long)g.CreatedUserID, g.IsDelete, Exixts = g.Members.Contains(a.I("userID")) ? 1 : 0, SoLuong = g.Members.Count,
                    ListUserID = string.Concat(g.Members.Select(m => m + ",")),
                };
            });

            // userID joins the work group: its member ids "a,b,", or null when there is no such group.
            app.Api("CheckUserInGroup", (a, db) =>
            {
                var g = db.ChatGroups.FirstOrDefault(x => x.groupId == a.I("groupId") && !x.IsDelete);
                if (g == null || db.User(a.I("userID")) == null)
                    return null;
                if (!g.Members.Contains(a.I("userID")))
                    g.Members.Add(a.I("userID"));
                return string.Concat(g.Members.Select(m => m + ","));
            });

            // A case file as the work-group chat shows it (groupCode "3").
            app.Api("GetThongTinHoSo_BaoCao_ChiTiet", (a, db) =>
            {
                var h = db.HoSo.FirstOrDefault(x => x.HoSoID == a.I("hoSoID"));
                return h == null ? null : new
                {
                    h.HoSoID, h.SoBienNhan, h.MaTraCuu, h.NguoiDungTenHoSo, h.DiaChiDangKy, h.ThongTinLienLac, h.TenThuTuc, h.TenLinhVuc,
                    DonViNhanID = h.DonViID, db.DonVi.FirstOrDefault(d => d.DonViID == h.DonViID)?.TenDonVi, NgayNhan = (DateTime?)h.NgayNhan,
                    NgayHenTra = (DateTime?)h.NgayHenTra, NgayHoanTatHoSo = h.NgayHoanTat, h.TenTinhTrang, h.TrichYeu,
                };
            });

            // The pushes waiting for a device token; fetching them takes them out.
            app.Api("_push", (a, db) =>
            {
                var mine = db.PushOutbox.Where(p => p.Token == a.S("token")).ToList();
                db.PushOutbox.RemoveAll(mine.Contains);
                return mine.Select(p => p.Data).ToList();
            });
        }

        /// <summary>
        /// Inserts a message from userID into group g, unseen by the others, and queues its push for
        /// the recipients' signed-in devices with the new messageId. Returns the app's ResultInsertMessage.
        /// </summary>
        static object Insert(Store db, Args a, ChatGroup g, List<int> recipients)
        {
            int me = a.I("userID");
            var m = new ChatMessage
            {
                MessageID = db.ChatMessages.Select(x => x.MessageID).DefaultIfEmpty(0).Max() + 1,
                groupId = g.groupId, senderID = me, Message = a.S("message") ?? "", MessageType = a.S("imgFlag") ?? "0",
                CreateDate = DateTime.Now, Viewer = me + ",",
            };
            db.ChatMessages.Add(m);
            var data = new Dictionary<string, string>();
            var push = string.IsNullOrEmpty(a.S("push")) ? null : JsonNode.Parse(a.S("push"))?["data"] as JsonObject;
            foreach (var kv in push ?? new JsonObject())
                data[kv.Key] = kv.Value?.ToString() ?? "";
            data["messageId"] = m.MessageID.ToString();
            data["key"] = data.GetValueOrDefault("key") ?? "";
            foreach (var d in db.DeviceTokens.Where(d => d.Online && recipients.Contains(d.UserID)))
                db.PushOutbox.Add(new Push { UserID = d.UserID, Token = d.Token, Data = data });
            return new { m.MessageID, senderId = (long)me, receiverId = string.Join(",", recipients), message = m.Message };
        }

        /// <summary>
        /// A group as the app's resultDanhSachNhom.
        /// </summary>
        static object Group(ChatGroup g) => new
        {
            g.groupId, g.groupName, g.groupCode, g.ID, counter = g.Members.Count.ToString(), CreatedUserID = (long)g.CreatedUserID,
        };

        /// <summary>
        /// A user as the app's ListUser.
        /// </summary>
        public static object ListUser(Store db, User u, ChatGroup g = null) => new
        {
            id = u.UserID, userID = u.UserID, u.UserName, FullName = u.HoTen, u.Avatar, u.Email, SDT = u.SoDT,
            idFlag = g?.CreatedUserID ?? 0, flagGroup = g?.ID ?? 0, CreatedUserID = (long)(g?.CreatedUserID ?? 0),
            TenPhongBan = db.PhongBan.FirstOrDefault(p => p.PhongBanID == u.PhongBanID)?.TenPhongBan,
            TenChucVu = db.ChucVu.FirstOrDefault(c => c.id == u.ChucVuID)?.tenChucVu,
        };

        /// <summary>
        /// The ids of a comma-separated list ("5,9,").
        /// </summary>
        static IEnumerable<int> Ids(string list) => (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse);

        /// <summary>
        /// The private group of two users, or null.
        /// </summary>
        static ChatGroup Private(Store db, int a, int b)
            => db.ChatGroups.FirstOrDefault(g => !g.IsDelete && g.groupCode == "6" && g.Members.Contains(a) && g.Members.Contains(b));

        /// <summary>
        /// Who read the message: the ids of its Viewer list but its sender's.
        /// </summary>
        static IEnumerable<string> Readers(ChatMessage m) => m.Viewer.Split(',', StringSplitOptions.RemoveEmptyEntries).Where(v => v != m.senderID.ToString());

        /// <summary>
        /// Whether userID is in the message's comma-terminated Viewer list.
        /// </summary>
        public static bool IsViewer(ChatMessage m, int userID) => ("," + m.Viewer).Contains("," + userID + ",");
    }
}
