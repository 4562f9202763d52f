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
        }

        /// <summary>
        /// Whether userID is in the message's comma-terminated Viewer list.
        /// </summary>
        public static bool IsViewer(ChatMessage m, int userID) => ("," + m.Viewer).Contains("," + userID + ",");
    }
}
