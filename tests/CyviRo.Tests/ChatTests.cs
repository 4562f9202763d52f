/*
 * Tests the chat features end to end through AppDriver. Each test starts a fresh phone and server,
 * opens a chat page as a seeded user, drives it with console commands, and asserts on the printed
 * screen and on the server's store of messages, groups and uploads. Another user's activity is
 * simulated by Send, which posts the form fields and the push payload to the server's API.
 * HostPushReceiver.Fetch then delivers the push, and a "wait" lets the app render it. The helpers
 * at the end open work groups and conversations, pick attachment choices, count the rows of a
 * conversation, and poll until the app catches up.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CyviRo.Host.Platform;
using CyviRo.Host.Services;
using Prism.Common;
using Xunit;

namespace CyviRo.Tests
{
    public class ChatTests
    {
        [Fact]
        public async Task ChatTabShowsHistoryFromServerWithUnreadMark()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.OpenAs("admin", "/MasterDetailPage_MainView/NavigationPage/MainTabbedPageView");
            var screen = phone.Do("tap " + phone.Find("[tab] Trao đổi"));

            Assert.StartsWith("== ChatLichSuView", screen);
            // The tab label carries the unread count in parentheses and an asterisk mark.
            Assert.Contains("[tab] Trao đổi (1) *", screen);
            // A history row shows the partner, the last text, its age and its unread count; the
            // trailing newline pins the count at the end of the line.
            Assert.Contains("[row] Hoàng Minh Đức | Dạ, em đã gửi qua email cho anh rồi ạ. | 1 phút | 1\n", screen);
            Assert.Contains("[row] Văn phòng HĐND và UBND | Chiều nay 14h họp giao ban", screen);
        }

        [Fact]
        public async Task OnlinePanelListsSignedInUsersByDepartment()
        {
            await using var phone = await AppDriver.StartAsync();
            // The store is locked while adding, as the server reads it from its own threads. An
            // online token for user 5 makes one signed-in user for the panel to list.
            lock (phone.Server)
                phone.Server.DeviceTokens.Add(new ApiServer.DeviceToken { UserID = 5, UserName = "ducmh", Token = "duc-phone", Online = true });

            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            // The online count shown on the history page.
            Assert.Contains("1 | Online", phone.Screen);
            phone.Do("tap " + phone.Find("MenuItem1"));

            // The panel groups online users under department headers, each with its count.
            Assert.Contains("-- Phòng Tài nguyên và Môi trường | (1) --", phone.Screen);
            Assert.Contains("[row] Hoàng Minh Đức", phone.Screen);
        }

        [Fact]
        public async Task NewConversationSendsTextToPickedUser()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");

            phone.Do("tap " + phone.Find("MenuItem1"));
            phone.Do("tap " + phone.Find("Trò chuyện mới"));
            phone.Do("tap " + phone.Find("[tap] Vũ Thu Hà"));
            // The conversation gets its group on a background task (GetToken), as a person waits a moment.
            System.Threading.Thread.Sleep(1000);
            // The send button is the element numbered right after the message box; the number is
            // taken once and reused below.
            int send = phone.Find("Nhập tin nhắn") + 1;
            // Tapping send with an empty box must add nothing, which the Single on the new message
            // below confirms.
            phone.Do("tap " + send);
            phone.Do("type " + phone.Find("Nhập tin nhắn") + " Chị Hà xem giúp tờ trình");
            phone.Do("tap " + send);

            Assert.Contains("[row] Chị Hà xem giúp tờ trình", phone.Screen);
            // Seeded messages have IDs up to 4, so MessageID > 4 selects the one this test sent.
            var m = phone.Server.ChatMessages.Single(x => x.senderID == 1 && x.MessageID > 4);
            Assert.Equal("Chị Hà xem giúp tờ trình", m.Message);
            // The new group must have exactly two members, the sender 1 and the picked user, in
            // that order.
            Assert.Equal(new[] { 1, phone.Server.Users.Single(u => u.UserName == "havt").UserID }, phone.Server.ChatGroups.Single(g => g.groupId == m.groupId).Members);
        }

        [Fact]
        public async Task OpenConversationShowsIncomingMessageLive()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("ducmh", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Nguyễn Văn An"));

            // User 1 writes to user 5 in group 2. The query fields must match the push's text and
            // IDs so that the server store and the app agree.
            Send("InsertMessages", "userID=1&toUserID=5&groupId=2&imgFlag=0&message=Anh%20nh%E1%BA%ADn%20r%E1%BB%93i",
                "{\"data\":{\"text\":\"Anh nhận rồi\",\"imgFlag\":\"0\",\"userID\":\"1\",\"fullName\":\"Nguyễn Văn An\",\"avatar\":\"\",\"groupId\":\"2\",\"groupCode\":\"6\",\"flagGroup\":\"0\"}}");
            // Delivers the queued push to the app, and the wait lets the open conversation render
            // the new row.
            HostPushReceiver.Fetch();
            phone.Do("wait");

            Assert.StartsWith("== ChatingPrivatedView", phone.Screen);
            Assert.Contains("[row] Anh nhận rồi", phone.Screen);
        }

        [Fact]
        public async Task DeletingOwnMessageMarksItDeleted()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Hoàng Minh Đức"));

            // A long press on one's own message opens its menu. Xóa then asks for confirmation,
            // which "yes" gives.
            phone.Do("hold " + phone.Find("[tap] Đức gửi giúp anh"));
            phone.Do("tap " + phone.Find("Xóa"));
            phone.Do("yes");

            Assert.Contains("[row] Tin nhắn này đã bị xóa", phone.Screen);
            // The server keeps message 3 and flags it as deleted instead of removing it.
            Assert.True(phone.Server.ChatMessages.Single(m => m.MessageID == 3).IsDelete);
        }

        [Fact]
        public async Task PhotoAndFileAreUploadedAndSent()
        {
            await using var phone = await AppDriver.StartAsync();
            string photo = Path.Combine(Path.GetTempPath(), "chat-photo.png"), file = Path.Combine(Path.GetTempPath(), "bao-cao.txt");
            // Only a few bytes are written for the photo; the test checks the upload, not the
            // image's content.
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            File.WriteAllText(file, "Báo cáo quý IV");
            OpenChatWithDuc(phone);

            Attach(phone, "Chụp hình");
            // The photo choice asks a question first, answered "yes", while the file choice goes
            // straight to the path prompt.
            phone.Do("yes");
            phone.Do("answer " + photo);
            Attach(phone, "Tập tin");
            phone.Do("answer " + file);

            var sent = phone.Server.ChatMessages.Where(m => m.MessageID > 4).ToList();
            // Sent in order, the photo is stored as type "1" and the file as type "4".
            Assert.Equal(new[] { "1", "4" }, sent.Select(m => m.MessageType));
            Assert.EndsWith("/bao-cao.txt", sent[1].Message);
            // PathOf maps the message's URL to the server's disk file, which must match the source
            // file's length.
            Assert.Equal(new FileInfo(file).Length, new FileInfo(phone.Server.PathOf(sent[1].Message)).Length);
        }

        [Fact]
        public async Task FileOver30MbIsRefused()
        {
            await using var phone = await AppDriver.StartAsync();
            string file = Path.Combine(Path.GetTempPath(), "qua-lon.pdf");
            // The file is 30,000,001 bytes, one byte over 30,000,000, so it must be refused.
            File.WriteAllBytes(file, new byte[30000001]);
            OpenChatWithDuc(phone);

            Attach(phone, "Tập tin");
            phone.Do("answer " + file);

            Assert.Contains("[toast] File vượt quá dung lượng (<=30 MB)", phone.Screen);
            // Only the four seeded messages remain, so the refused file was never sent.
            Assert.Equal(4, phone.Server.ChatMessages.Count);
        }

        [Fact]
        public async Task ReceivedFileDownloadsThenOpens()
        {
            await using var phone = await AppDriver.StartAsync();
            string file = Path.Combine(Path.GetTempPath(), "to-trinh.txt");
            File.WriteAllText(file, "Tờ trình số 12");
            OpenChatWithDuc(phone);
            Attach(phone, "Tập tin");
            phone.Do("answer " + file);

            // OpenAs switches the signed-in user on the same phone without restarting, so the
            // other side of the conversation sees the file just sent.
            phone.OpenAs("ducmh", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Nguyễn Văn An"));
            // The element after the file name downloads it. The row then offers Mở, and tapping
            // that opens the file, whose byte count appears.
            phone.Do("tap " + (phone.Find("to-trinh.txt") + 1));
            Assert.Contains("to-trinh.txt | Nguyễn Văn An | Mở", phone.Screen);
            phone.Do("tap " + phone.Find("to-trinh.txt | Nguyễn Văn An | Mở (hold)"));

            Assert.Contains("to-trinh.txt (" + new FileInfo(file).Length + " bytes)", phone.Screen);
        }

        [Fact]
        public async Task ReceivedImageOpensAndSaves()
        {
            await using var phone = await AppDriver.StartAsync();
            string photo = Path.Combine(Path.GetTempPath(), "anh-hop.png");
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 9 });
            OpenChatWithDuc(phone);
            Attach(phone, "Chụp hình");
            phone.Do("yes");
            phone.Do("answer " + photo);

            phone.OpenAs("ducmh", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Nguyễn Văn An"));
            phone.Do("tap " + phone.Find("[tap] image"));
            Assert.StartsWith("== ChatModalImageView", phone.Screen);
            // The download icon on the image viewer saves the image and reports it in a toast.
            phone.Do("tap " + phone.Find("ic_download_white.png"));

            Assert.Contains("[toast] Đã lưu vào thiết bị.", phone.Screen);
        }

        [Fact]
        public async Task SentVideoOpensInMediaViewer()
        {
            await using var phone = await AppDriver.StartAsync();
            string video = Path.Combine(Path.GetTempPath(), "clip.mp4");
            File.WriteAllBytes(video, new byte[2048]);
            OpenChatWithDuc(phone);
            Attach(phone, "Quay phim");
            phone.Do("yes");
            phone.Do("answer " + video);
            // Waits for the video upload to finish before tapping its tile.
            phone.Do("wait");

            phone.Do("tap " + phone.Find("[tap] AbsoluteLayout"));

            Assert.StartsWith("== Modal_ViewMedia \"Đính kèm 1/1\"", phone.Screen);
            // The video is stored as message type "2", and its upload keeps all 2048 bytes.
            var m = phone.Server.ChatMessages.Single(x => x.MessageType == "2");
            Assert.Equal(2048, new FileInfo(phone.Server.PathOf(m.Message)).Length);
        }

        [Fact]
        public async Task ForwardedTextReachesGroupAsText()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenChatWithDuc(phone);

            phone.Do("hold " + phone.Find("[tap] Dạ, em đã gửi"));
            phone.Do("tap " + phone.Find("Chuyển tiếp"));
            phone.Do("tap " + phone.Find("[tap] Văn phòng HĐND và UBND"));

            Assert.Contains("[toast] Đã chuyển đến Văn phòng HĐND và UBND", phone.Screen);
            var m = phone.Server.ChatMessages.Single(x => x.MessageID > 4);
            // The forward lands in group 1 as plain text, type "0", with the original wording.
            Assert.Equal((1L, "0", "Dạ, em đã gửi qua email cho anh rồi ạ."), (m.groupId, m.MessageType, m.Message));

            // The group was deleted meanwhile: the server takes nothing and the page is usable again.
            phone.Server.ChatGroups.Single(g => g.groupId == 1).IsDelete = true;
            // The second forward targets the deleted group.
            phone.Do("tap " + phone.Find("[tap] Văn phòng HĐND và UBND"));
            // The loading indicator must be off afterward. The cast to the implementation type is
            // needed to read IsLoading.
            Assert.False(((Acr.UserDialogs.UserDialogsImplementation)Acr.UserDialogs.UserDialogs.Instance).IsLoading);
        }

        [Fact]
        public async Task NewGroupNeedsNameThenItsMembersTalkInIt()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("MenuItem1"));
            phone.Do("tap " + phone.Find("Tạo nhóm"));
            phone.Do("tap " + phone.Find("[row] Hoàng Minh Đức"));
            phone.Do("tap " + phone.Find("Lưu"));
            // Saving without a group name raises this alert, which "ok" dismisses before the name
            // is typed.
            Assert.Contains("[alert] Thông báo: Vui lòng nhập tên nhóm.", phone.Screen);
            phone.Do("ok");

            phone.Do("type " + phone.Find("Nhập tên nhóm") + " Tổ công tác");
            phone.Do("tap " + phone.Find("Lưu"));
            Assert.StartsWith("== ChatNhomCaNhan", phone.Screen);
            phone.Do("type " + phone.Find("Nhập tin nhắn") + " Chào cả tổ");
            phone.Do("tap " + (phone.Find("Nhập tin nhắn") + 1));

            var g = phone.Server.ChatGroups.Single(x => x.groupName == "Tổ công tác");
            // The new group holds the creator, 1, and the picked member, 5, whatever order the
            // server keeps.
            Assert.Equal(new[] { 1, 5 }, g.Members.OrderBy(m => m));
            Assert.Equal("Chào cả tổ", phone.Server.ChatMessages.Single(m => m.groupId == g.groupId).Message);
        }

        [Fact]
        public async Task GroupListOpensGroupWhoseMembersPageOpensPrivateChat()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("MenuItem1"));
            phone.Do("tap " + phone.Find("Danh sách nhóm"));
            phone.Do("tap " + phone.Find("[row] Văn phòng HĐND và UBND | 2 thành viên"));
            Assert.Contains("[row] Chiều nay 14h họp giao ban", phone.Screen);

            phone.Do("tap " + phone.Find("ic_moremenu_white.png"));
            // The element after the Thành viên label opens the members page.
            phone.Do("tap " + (phone.Find("Thành viên") + 1));
            Assert.StartsWith("== ChatUserInGroupView", phone.Screen);
            phone.Do("tap " + phone.Find("[row] Trần Thị Bình"));

            Assert.StartsWith("== ChatingPrivatedView", phone.Screen);
            Assert.Contains("Trần Thị Bình", phone.Screen);
        }

        [Fact]
        public async Task RenamedGroupKeepsNewNameAndLeavingDropsMember()
        {
            await using var phone = await AppDriver.StartAsync();
            lock (phone.Server)
            {
                // A group with members 1 and 5 and one message from 5 is seeded, so it shows in
                // user 1's history.
                phone.Server.ChatGroups.Add(new ApiServer.ChatGroup { groupId = 10, groupName = "Tổ soạn thảo", groupCode = "2", CreatedUserID = 1, donviID = 1, Members = { 1, 5 } });
                phone.Server.ChatMessages.Add(new ApiServer.ChatMessage { MessageID = 10, groupId = 10, senderID = 5, Message = "Em gửi dự thảo", MessageType = "0", CreateDate = DateTime.Now });
            }
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Tổ soạn thảo"));
            phone.Do("tap " + phone.Find("ic_moremenu_white.png"));
            phone.Do("tap " + phone.Find("Sửa nhóm"));
            phone.Do("type " + phone.Find("Nhập tên nhóm") + " Giao ban tuần");
            phone.Do("tap " + phone.Find("Lưu"));
            Assert.Equal("Giao ban tuần", phone.Server.ChatGroups.Single(g => g.groupId == 10).groupName);

            phone.Do("tap " + phone.Find("ic_moremenu_white.png"));
            phone.Do("tap " + phone.Find("Rời nhóm"));
            phone.Do("yes");

            Assert.Contains("[toast] Bạn đã rời khỏi nhóm", phone.Screen);
            // After user 1 leaves the group, only member 5 remains on the server.
            Assert.Equal(new[] { 5 }, phone.Server.ChatGroups.Single(g => g.groupId == 10).Members);
        }

        [Fact]
        public async Task MessageOnAnotherPageShowsBanner()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("ducmh", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("MenuItem1"));
            // The user stays on the group list, away from the conversation, so the incoming
            // message shows as a banner instead of a row.
            phone.Do("tap " + phone.Find("Danh sách nhóm"));

            Send("InsertMessages", "userID=1&toUserID=5&groupId=2&imgFlag=0&message=H%E1%BB%8Dp%20l%C3%BAc%2014h",
                "{\"data\":{\"text\":\"Họp lúc 14h\",\"imgFlag\":\"0\",\"userID\":\"1\",\"fullName\":\"Nguyễn Văn An\",\"avatar\":\"\",\"groupId\":\"2\",\"groupCode\":\"6\",\"flagGroup\":\"0\"}}");
            HostPushReceiver.Fetch();
            phone.Do("wait");

            Assert.StartsWith("== ChatDanhSachNhomView", phone.Screen);
            Assert.Contains("[banner] Nguyễn Văn An: Họp lúc 14h", phone.Screen);
            // The banner command taps the banner, and the wait lets the app finish its navigation.
            phone.Do("banner");
            phone.Do("wait");

            // App's goPageChat: home, the chat tab, then the conversation with the sender.
            Assert.StartsWith("== ChatingPrivatedView", phone.Screen);
            Assert.Contains("[menu] open", phone.Screen);
            Assert.Contains("[row] Họp lúc 14h", phone.Screen);
        }

        [Fact]
        public async Task DirectiveDetailChatOpensItsWorkGroupWithTheDocument()
        {
            await using var phone = await AppDriver.StartAsync();
            // QuaTrinhID is passed with a null value.
            phone.OpenAs("admin", "/ChiTietVanBan_ChiDaoView", "ButPheVanBanID", "2", "QuaTrinhID", null);

            // The chat button, last on the page, has an icon and no text.
            phone.Do("tap " + phone.Screen.TrimEnd().Split('\n').Last().TrimStart().Split('.')[0]);

            Assert.StartsWith("== ChatCongViecView", phone.Screen);
            Assert.Contains("Số: 1123/SNV-TCBC", phone.Screen);
            Assert.Contains("(3 thành viên)", phone.Screen);
            // The work group for directive 2 has groupCode "4" and ID 2, and it is created with
            // three members.
            var g = phone.Server.ChatGroups.Single(x => x.groupCode == "4" && x.ID == 2);
            Assert.Equal(new[] { 1, 2, 4 }, g.Members.OrderBy(m => m));
        }

        [Fact]
        public async Task WorkGroupJoinsNewcomerOnFirstMessageNotOnEmptyOne()
        {
            await using var phone = await AppDriver.StartAsync();
            // The work group of directive 1 is opened as user 6, who is not yet a member.
            phone.OpenAs("havt", "/ChiTietVanBan_ChiDaoView", "ButPheVanBanID", "1", "QuaTrinhID", null);
            phone.Do("tap " + phone.Screen.TrimEnd().Split('\n').Last().TrimStart().Split('.')[0]);
            Assert.Contains("[row] Giao Văn phòng chủ trì", phone.Screen);

            int send = phone.Find("Nhập tin nhắn") + 1;
            // An empty send must not add user 6 to group 3.
            phone.Do("tap " + send);
            Assert.DoesNotContain(6, phone.Server.ChatGroups.Single(x => x.groupId == 3).Members);
            phone.Do("type " + phone.Find("Nhập tin nhắn") + " Phòng Tài chính đã nhận");
            phone.Do("tap " + send);

            Assert.Contains("[row] Phòng Tài chính đã nhận", phone.Screen);
            // The first real message adds the sender, so the count goes from three members to
            // four.
            Assert.Contains("(4 thành viên)", phone.Screen);
            Assert.Contains(6, phone.Server.ChatGroups.Single(x => x.groupId == 3).Members);
            Assert.Equal("Phòng Tài chính đã nhận", phone.Server.ChatMessages.Single(m => m.groupId == 3 && m.senderID == 6).Message);
        }

        [Fact]
        public async Task MessageArrivingInOpenGroupAnswersLongPressWithCopyAndForward()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("binhtt", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Văn phòng HĐND và UBND"));

            // Group messages go through InsertMessageInGroup, which takes groupCode and senderId
            // besides the private-message fields.
            Send("InsertMessageInGroup", "userID=1&senderId=1&groupId=1&groupCode=2&imgFlag=0&message=Ch%C3%A0o%20B%C3%ACnh",
                "{\"data\":{\"text\":\"Chào Bình\",\"imgFlag\":\"0\",\"userID\":\"1\",\"fullName\":\"Nguyễn Văn An\",\"avatar\":\"\",\"groupId\":\"1\",\"groupCode\":\"2\",\"groupName\":\"Văn phòng HĐND và UBND\",\"flagGroup\":\"0\"}}");
            HostPushReceiver.Fetch();
            phone.Do("wait");
            phone.Do("hold " + phone.Find("[tap] Chào Bình"));
            phone.Do("tap " + phone.Find("Sao chép"));
            // Copy confirms with a toast. The next long press then offers forwarding, which opens
            // the share page.
            Assert.Contains("[toast] Đã sao chép", phone.Screen);
            phone.Do("hold " + phone.Find("[tap] Chào Bình"));
            phone.Do("tap " + phone.Find("Chuyển tiếp"));

            Assert.StartsWith("== ChatSharedImageView", phone.Screen);
        }

        [Fact]
        public async Task GroupViewerCountListsWhoReadTheMessage()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Văn phòng HĐND và UBND"));
            phone.Do("type " + phone.Find("Nhập tin nhắn") + " Chiều nay họp nhé");
            phone.Do("tap " + (phone.Find("Nhập tin nhắn") + 1));

            phone.OpenAs("binhtt", "/NavigationPage/ChatLichSuView");
            // Opening the group as the second user marks the message as read. The first user then
            // reopens the group and sees the viewer count.
            phone.Do("tap " + phone.Find("[row] Văn phòng HĐND và UBND"));
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Văn phòng HĐND và UBND"));
            Assert.Contains("[row] Chiều nay họp nhé | 1 người đã xem", phone.Screen);
            phone.Do("tap " + phone.Find("[tap] 1 người đã xem"));

            // The viewer list ends with the one user who read the message.
            Assert.EndsWith(". [tap] Trần Thị Bình", phone.Screen.TrimEnd());
        }

        [Fact]
        public async Task WorkGroupViewerCountListsWhoReadTheMessage()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenWorkGroup(phone, "admin");
            phone.Do("type " + phone.Find("Nhập tin nhắn") + " Văn phòng nhận chủ trì");
            phone.Do("tap " + (phone.Find("Nhập tin nhắn") + 1));

            OpenWorkGroup(phone, "binhtt");
            OpenWorkGroup(phone, "admin");
            Assert.Contains("[row] Văn phòng nhận chủ trì | 1 người đã xem", phone.Screen);
            phone.Do("tap " + phone.Find("[tap] 1 người đã xem"));

            Assert.EndsWith(". [tap] Trần Thị Bình", phone.Screen.TrimEnd());
        }

        [Fact]
        public async Task WorkGroupJoinsNewcomerWhoseIdEndsAnotherMembersId()
        {
            await using var phone = await AppDriver.StartAsync();
            // Member 16's "16," holds "6,", yet havt (user 6) is not a member.
            lock (phone.Server)
                phone.Server.ChatGroups.Single(x => x.groupId == 3).Members.Add(16);
            OpenWorkGroup(phone, "havt");
            // The group shows four members, counting member 16.
            Assert.Contains("(4 thành viên)", phone.Screen);

            phone.Do("type " + phone.Find("Nhập tin nhắn") + " Phòng Tài chính đã nhận");
            phone.Do("tap " + (phone.Find("Nhập tin nhắn") + 1));

            // The first message still adds user 6, so the count goes from four to five.
            Assert.Contains("(5 thành viên)", phone.Screen);
            Assert.Contains(6, phone.Server.ChatGroups.Single(x => x.groupId == 3).Members);
        }

        [Fact]
        public async Task WorkGroupKeepsMessagesPushedWhilePhotoIsTakenOrFileUploads()
        {
            await using var phone = await AppDriver.StartAsync();
            string photo = Path.Combine(Path.GetTempPath(), "anh-hien-truong.png"), file = Path.Combine(Path.GetTempPath(), "ke-hoach.txt");
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 7 });
            File.WriteAllText(file, "Kế hoạch chuyển đổi số");
            OpenWorkGroup(phone, "admin");

            // Bình writes while the camera is open.
            Attach(phone, "Chụp hình");
            phone.Do("yes");
            // The push arrives while the camera prompt is open. After the photo is answered, the
            // pushed row must still be in the list.
            Send("InsertMessageInGroup", "userID=2&senderId=2&groupId=3&groupCode=4&imgFlag=0&message=Anh%20xem%20gi%C3%BAp",
                "{\"data\":{\"text\":\"Anh xem giúp\",\"imgFlag\":\"0\",\"userID\":\"2\",\"fullName\":\"Trần Thị Bình\",\"avatar\":\"\",\"groupId\":\"3\",\"groupCode\":\"4\",\"groupName\":\"Kế hoạch chuyển đổi số\",\"flagGroup\":\"1\"}}");
            HostPushReceiver.Fetch();
            phone.Do("answer " + photo);
            Assert.Contains("[row] Anh xem giúp", phone.Screen);

            // Bình writes again while the file is on its way: the server holds the upload.
            Attach(phone, "Tập tin");
            // The rows are counted before the file is sent, so the pending upload and the pushed
            // message can each be seen arriving.
            int rows = Rows(phone);
            // Holding the store's lock stalls the server's handling of the upload. The file's row
            // stays pending while a message is pushed in.
            System.Threading.Monitor.Enter(phone.Server);
            // The answer runs on another task because Do blocks until the stalled upload
            // completes.
            var answering = Task.Run(() => phone.Do("answer " + file));
            // The first extra row is the file being sent.
            Until(() => Rows(phone) == rows + 1);
            // Calls the app's push handler directly on the UI thread with the fields a push
            // carries, here message 99.
            HeadlessPlatform.Ui.Post(() => CyviRo.App.OnReceiverMessage?.Invoke(new System.Collections.Generic.Dictionary<string, string>
            {
                ["text"] = "Đã nhận", ["imgFlag"] = "0", ["userID"] = "2", ["fullName"] = "Trần Thị Bình", ["avatar"] = "", ["groupId"] = "3",
                ["groupCode"] = "4", ["groupName"] = "Kế hoạch chuyển đổi số", ["flagGroup"] = "1", ["messageId"] = "99", ["key"] = "",
            }, EventArgs.Empty));
            // The second extra row is the pushed message. Only then is the lock released so the
            // upload can finish.
            Until(() => Rows(phone) == rows + 2);
            System.Threading.Monitor.Exit(phone.Server);
            answering.Wait();
            phone.Do("wait");

            // Exactly one file message, type "4", is stored for group 3.
            var sent = phone.Server.ChatMessages.Single(m => m.groupId == 3 && m.MessageType == "4");
            Assert.EndsWith("/ke-hoach.txt", sent.Message);
            // The long-press menu shows the message's own text, not the file's address.
            phone.Do("hold " + phone.Find("[tap] Đã nhận"));
            Assert.Contains(". Đã nhận\n", phone.Screen);
        }

        [Fact]
        public async Task GroupKeepsMessagePushedWhilePhotoIsTaken()
        {
            await using var phone = await AppDriver.StartAsync();
            string photo = Path.Combine(Path.GetTempPath(), "anh-to.png");
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 8 });
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Văn phòng HĐND và UBND"));

            Attach(phone, "Chụp hình");
            phone.Do("yes");
            Send("InsertMessageInGroup", "userID=2&senderId=2&groupId=1&groupCode=2&imgFlag=0&message=Em%20g%E1%BB%ADi%20bi%C3%AAn%20b%E1%BA%A3n",
                "{\"data\":{\"text\":\"Em gửi biên bản\",\"imgFlag\":\"0\",\"userID\":\"2\",\"fullName\":\"Trần Thị Bình\",\"avatar\":\"\",\"groupId\":\"1\",\"groupCode\":\"2\",\"groupName\":\"Văn phòng HĐND và UBND\",\"flagGroup\":\"0\"}}");
            HostPushReceiver.Fetch();
            phone.Do("answer " + photo);

            Assert.StartsWith("== ChatNhomCaNhan", phone.Screen);
            Assert.Contains("[row] Em gửi biên bản", phone.Screen);
        }

        /// <summary>The rows of the open conversation's list.</summary>
        static int Rows(AppDriver phone) => HeadlessPlatform.Ui.Invoke(() =>
        {
            var model = PageUtilities.GetCurrentPage(phone.App.MainPage).BindingContext;
            // Reads the current page's view model's CurrencyList by reflection on the UI thread
            // and returns its count.
            return ((System.Collections.ICollection)model.GetType().GetProperty("CurrencyList").GetValue(model)).Count;
        });

        /// <summary>Waits (at most 10 s) until the app has come that far.</summary>
        static void Until(Func<bool> done)
        {
            // Polls every 100 ms for at most 100 tries, which is 10 s. If done never holds, it
            // returns quietly and the caller's later checks fail instead.
            for (int i = 0; i < 100 && !done(); i++)
                System.Threading.Thread.Sleep(100);
        }

        /// <summary>Directive 1's work group, from the chat button last on its page.</summary>
        static void OpenWorkGroup(AppDriver phone, string user)
        {
            phone.OpenAs(user, "/ChiTietVanBan_ChiDaoView", "ButPheVanBanID", "1", "QuaTrinhID", null);
            // The chat button is the last element on the directive page, so its number is read
            // from the last printed line.
            phone.Do("tap " + phone.Screen.TrimEnd().Split('\n').Last().TrimStart().Split('.')[0]);
        }

        static void OpenChatWithDuc(AppDriver phone)
        {
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Hoàng Minh Đức"));
        }

        /// <summary>
        /// The attachment button left of the message box, then one of its choices.
        /// </summary>
        static void Attach(AppDriver phone, string choice)
        {
            // The attachment button is the element numbered just before the message box.
            phone.Do("tap " + (phone.Find("Nhập tin nhắn") - 1));
            phone.Do("tap " + phone.Find(choice));
        }

        /// <summary>
        /// What the other user's phone posts to the server: form fields, and the push it carries.
        /// </summary>
        static void Send(string action, string query, string push)
        {
            using var http = new HttpClient();
            // CYVIRO_API_URL is set by AppDriver.StartAsync and ends with a slash. The push JSON
            // is escaped into a query field, and the POST carries no body.
            var url = Environment.GetEnvironmentVariable("CYVIRO_API_URL") + "api/" + action + "?" + query + "&push=" + Uri.EscapeDataString(push);
            // Blocks on the request, and fails the test unless the server answers with a success
            // status.
            Assert.True(http.PostAsync(url, null).Result.IsSuccessStatusCode);
        }

        [Fact]
        public async Task DirectoryFilterOnADepartmentWithNobodyAndAPositionFindsNobody()
        {
            await using var phone = await AppDriver.StartAsync();
            lock (phone.Server)
                phone.Server.PhongBan.Add(new ApiServer.PhongBan { PhongBanID = 5, DonViID = 1, MaPhongBan = "TP", TenPhongBan = "Phòng Tư pháp" });
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("MenuItem1"));
            phone.Do("tap " + phone.Find("Trò chuyện mới"));

            phone.Do("tap " + phone.Find("[button] \uE6A2"));
            phone.Do("tap " + phone.Find("Phòng Tư pháp | 0 thành viên"));
            phone.Do("tap " + phone.Find("Chức vụ"));
            phone.Do("tap " + phone.Find("Chuyên viên"));
            phone.Do("tap " + phone.Find("Đồng ý"));

            Assert.StartsWith("== ChatDanhSachNguoiDungView", phone.Screen);
            Assert.Contains("Không có kết quả", phone.Screen);
            // Even with a position chosen, a person outside the empty department must not be
            // listed.
            Assert.DoesNotContain("Lê Hoàng Cường", phone.Screen);
        }

        [Fact]
        public async Task SelectAllAddsAlreadyPickedMembersOnlyOnce()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("MenuItem1"));
            phone.Do("tap " + phone.Find("Tạo nhóm"));
            phone.Do("tap " + phone.Find("[row] Hoàng Minh Đức"));
            phone.Do("tap " + phone.Find("[button] \uE6A2"));
            phone.Do("tap " + phone.Find("Chức vụ"));
            phone.Do("tap " + phone.Find("Chuyên viên"));
            phone.Do("tap " + phone.Find("Đồng ý"));
            phone.Do("tap " + phone.Find("Chọn tất cả"));
            // Splitting on a label gives two parts only when it appears exactly once. Select all
            // must not add an already picked member a second time.
            Assert.Equal(2, phone.Screen.Split("[tap] Đức").Length);
            Assert.Equal(2, phone.Screen.Split("[tap] Cường").Length);

            // Editing a group: its members are loaded as picked.
            phone.Do("back");
            // A group model object is passed as the navigation parameter, so the edit page loads
            // that group's members already picked.
            phone.Open("ChatSuaNhomView", "infoGroup", new CyviRo.Models.Chats.resultDanhSachNhom { ID = 1, groupId = 1, groupName = "Văn phòng HĐND và UBND", groupCode = "2" });
            Assert.Equal(2, phone.Screen.Split("[tap] Bình").Length);
            phone.Do("tap " + phone.Find("[button] \uE6A2"));
            phone.Do("tap " + phone.Find("Chức vụ"));
            phone.Do("tap " + phone.Find("Chủ tịch"));
            phone.Do("tap " + phone.Find("Đồng ý"));
            phone.Do("tap " + phone.Find("Chọn tất cả"));
            Assert.Equal(2, phone.Screen.Split("[tap] Bình").Length);
        }

        [Fact]
        public async Task ShareToGroupSearchClearedListsTheDepartmentsAgain()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");
            // Opens the share page in group mode with an image URL; its list starts with every
            // department.
            phone.Open("/Chat_ShareText_Image", "myUrl", "http://127.0.0.1/Uploads/a.png", "img", "1", "typeShow", "Groups");
            Assert.Contains("[row] Phòng Nội vụ | 1 thành viên", phone.Screen);

            phone.Do("type " + phone.Find("Tìm kiếm") + " van");
            Assert.DoesNotContain("Phòng Nội vụ", phone.Screen);
            // Typing a single space clears the search, and the full department list must return.
            phone.Do("type " + phone.Find("Tìm kiếm") + " ");
            Assert.Contains("[row] Phòng Nội vụ | 1 thành viên", phone.Screen);
            Assert.Contains("[row] Phòng Tài nguyên và Môi trường | 1 thành viên", phone.Screen);
        }
    }
}
