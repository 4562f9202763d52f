using System.Threading.Tasks;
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

            Assert.True(screen.StartsWith("== ChatLichSuView"), screen);
            Assert.Contains("[row] Hoàng Minh Đức | Dạ, em đã gửi qua email cho anh rồi ạ. | 1 phút | 1\n", screen);
            Assert.Contains("[row] Văn phòng HĐND và UBND | Chiều nay 14h họp giao ban", screen);
        }
    }
}
