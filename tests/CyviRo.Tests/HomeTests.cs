/*
 * Checks the main tabbed page as admin. It opens on the dashboard, the Danh bạ tab shows the
 * contact list, and the side menu leads to the statistics page. Opening the menu again there, its
 * Trang chủ entry brings the dashboard back.
 */
using System.Threading.Tasks;
using Xunit;

namespace CyviRo.Tests
{
    public class HomeTests
    {
        [Fact]
        public async Task HomeShowsTabsAndMenuAndTrangChuComesBack()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/MasterDetailPage_MainView/NavigationPage/MainTabbedPageView");
            Assert.StartsWith("== Dashboard_MainView", phone.Screen);

            phone.Do("tap " + phone.Find("[tab] Danh bạ"));
            Assert.StartsWith("== DanhBaView", phone.Screen);
            Assert.Contains("Trần Thị Bình", phone.Screen);

            phone.Do("tap " + phone.Find("[menu] open"));
            Assert.Contains("Nguyễn Văn An", phone.Screen);
            phone.Do("tap " + phone.Find("Thống kê - Báo cáo"));
            Assert.StartsWith("== ThongKeBaoCaoHomeView", phone.Screen);
            phone.Do("tap " + phone.Find("[menu] open"));
            phone.Do("tap " + phone.Find("Trang chủ"));
            Assert.StartsWith("== Dashboard_MainView", phone.Screen);
        }
    }
}
