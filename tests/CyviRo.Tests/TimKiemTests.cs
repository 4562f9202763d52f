using System.Threading.Tasks;
using Xunit;

namespace CyviRo.Tests
{
    public class TimKiemTests
    {
        [Fact]
        public async Task SearchTabOpensWithTheTypesAndDepartmentsItLoads()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.OpenAs("admin", "/TimKiemView");
            Assert.StartsWith("== TimKiemView", phone.Screen);
            phone.Do("tap 3");
            phone.Do("pick " + phone.Find("Chọn loại văn bản") + " 2");
            phone.Do("pick " + phone.Find("Chọn phòng ban") + " 4");

            Assert.Contains("Chọn loại văn bản: Quyết định", phone.Screen);
            Assert.Contains("Chọn phòng ban: Phòng Tài nguyên và Môi trường", phone.Screen);
        }
    }
}
