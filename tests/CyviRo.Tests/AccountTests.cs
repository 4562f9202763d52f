using System.Threading.Tasks;
using Xunit;

namespace CyviRo.Tests
{
    public class AccountTests
    {
        [Fact]
        public async Task StartWithoutSessionShowsLoginPage()
        {
            await using var phone = await AppDriver.StartAsync();

            Assert.StartsWith("== LoginView", phone.Screen);
            Assert.Contains("[entry] Tài khoản", phone.Screen);
            Assert.Contains("[entry] Mật khẩu", phone.Screen);
            Assert.Contains("[button] Đăng nhập", phone.Screen);
        }

        [Fact]
        public async Task LoginWithEmptyPasswordAsksForIt()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.Do("type " + phone.Find("Tài khoản") + " admin");
            phone.Do("tap " + phone.Find("Đăng nhập"));

            Assert.StartsWith("== LoginView", phone.Screen);
            Assert.Contains("Nhập mật khẩu.", phone.Screen);
        }
    }
}
