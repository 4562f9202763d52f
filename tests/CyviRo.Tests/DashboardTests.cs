using System.Threading.Tasks;
using Xunit;

namespace CyviRo.Tests
{
    public class DashboardTests
    {
        [Fact]
        public async Task FirstTabShowsTheServersCounts()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.OpenAs("admin", "/NavigationPage/Dashboard_MainView");

            Assert.StartsWith("== Dashboard_MainView", phone.Screen);
            Assert.Contains("[tap] 2 | Chỉ đạo", phone.Screen);
            Assert.Contains("[tap] 3 | Văn bản", phone.Screen);
            Assert.Contains("Họp giao ban lãnh đạo UBND Quận", phone.Screen);
            Assert.Contains("Chỉ đạo theo nguồn", phone.Screen);
            Assert.Contains("[tap] Đang xử lý : | 4", phone.Screen);
        }
    }
}
