using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CyviRo.Host.Services;
using Xunit;

namespace CyviRo.Tests
{
    public class ChatTests
    {
        [Fact]
        public async Task ChatTabShowsHistoryFromServerWithUnreadMark()
        {
            await using var phone = await AppDriver.StartAsync();

            var screen = phone.OpenAs("admin", "/NavigationPage/ChatLichSuView");

            Assert.StartsWith("== ChatLichSuView", screen);
            Assert.Contains("[row] Hoàng Minh Đức | Dạ, em đã gửi qua email cho anh rồi ạ. | 1 phút | 1\n", screen);
            Assert.Contains("[row] Văn phòng HĐND và UBND | Chiều nay 14h họp giao ban", screen);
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
            int send = phone.Find("Nhập tin nhắn") + 1;
            phone.Do("tap " + send);
            phone.Do("type " + phone.Find("Nhập tin nhắn") + " Chị Hà xem giúp tờ trình");
            phone.Do("tap " + send);

            Assert.Contains("[row] Chị Hà xem giúp tờ trình", phone.Screen);
            var m = phone.Server.ChatMessages.Single(x => x.senderID == 1 && x.MessageID > 4);
            Assert.Equal("Chị Hà xem giúp tờ trình", m.Message);
            Assert.Equal(new[] { 1, phone.Server.Users.Single(u => u.UserName == "havt").UserID }, phone.Server.ChatGroups.Single(g => g.groupId == m.groupId).Members);
        }

        [Fact]
        public async Task OpenConversationShowsIncomingMessageLive()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("ducmh", "/NavigationPage/ChatLichSuView");
            phone.Do("tap " + phone.Find("[row] Nguyễn Văn An"));

            Send("InsertMessages", "userID=1&toUserID=5&groupId=2&imgFlag=0&message=Anh%20nh%E1%BA%ADn%20r%E1%BB%93i",
                "{\"data\":{\"text\":\"Anh nhận rồi\",\"imgFlag\":\"0\",\"userID\":\"1\",\"fullName\":\"Nguyễn Văn An\",\"avatar\":\"\",\"groupId\":\"2\",\"groupCode\":\"6\",\"flagGroup\":\"0\"}}");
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

            phone.Do("scroll " + phone.Find("Đức gửi giúp anh"));
            phone.Do("hold " + phone.Find("[tap] Đức gửi giúp anh"));
            phone.Do("tap " + phone.Find("Xóa"));
            phone.Do("yes");

            Assert.Contains("[row] Tin nhắn này đã bị xóa", phone.Screen);
            Assert.True(phone.Server.ChatMessages.Single(m => m.MessageID == 3).IsDelete);
        }

        /// <summary>
        /// What the other user's phone posts to the server: form fields, and the push it carries.
        /// </summary>
        static void Send(string action, string query, string push)
        {
            using var http = new HttpClient();
            var url = Environment.GetEnvironmentVariable("CYVIRO_API_URL") + "api/" + action + "?" + query + "&push=" + Uri.EscapeDataString(push);
            Assert.True(http.PostAsync(url, null).Result.IsSuccessStatusCode);
        }
    }
}
