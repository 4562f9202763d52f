using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CyviRo.Tests
{
    /// <summary>
    /// Directive tests. Several of them change the server's directive 2 and read it back.
    /// </summary>
    public class DirectiveTests
    {
        /// <summary>
        /// The directive list opened inside the master-detail shell, so the left menu is available.
        /// </summary>
        const string Browse = "/MasterDetailPage_MainView/NavigationPage/Menu_DanhSachChiDaoView";

        /// <summary>The number of the first element line with text that comes after the line with row.</summary>
        static int After(AppDriver phone, string row, string text)
        {
            // Element lines read "N. text", and N is what taps and picks take.
            var lines = phone.Screen.Split('\n');
            // If row is not found, FindIndex gives -1 and the search starts from the top of the
            // screen.
            int start = Array.FindIndex(lines, l => l.Contains(row));
            // First throws when no matching line follows the row, which fails the test at this
            // point.
            var line = lines.Skip(start + 1).First(l => l.Contains(text));
            return int.Parse(line.TrimStart().Split('.')[0]);
        }

        [Fact]
        public async Task FollowUpListShowsTheUsersOpenDirectives()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.OpenAs("admin", "/ThongKeChiDaoListView");

            Assert.StartsWith("== ThongKeChiDaoListView", phone.Screen);
            Assert.Contains("Số văn bản: 101", phone.Screen);
            Assert.Contains("Số văn bản: 102", phone.Screen);
            Assert.Contains("KH_45_ChuyenDoiSo.pdf", phone.Screen);
            Assert.DoesNotContain("Số văn bản: 103", phone.Screen);
        }

        [Fact]
        public async Task DetailShowsTheDocumentAndItsHistory()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/ThongKeChiDaoListView");

            // Tapping the description icon under a row opens that directive's document.
            phone.Do("tap " + After(phone, "Số văn bản: 102", "description"));
            Assert.StartsWith("== ChiTietVanBan_ChiDaoView", phone.Screen);
            Assert.Contains("1123/SNV-TCBC", phone.Screen);

            phone.Do("tap " + phone.Find("Quá trình"));
            Assert.Contains("Nguyễn Văn An - Xử lý", phone.Screen);
            Assert.Contains("Phạm Thị Dung - Phối hợp", phone.Screen);

            phone.Do("tap " + phone.Find("CV_1123_TinhGianBienChe.pdf"));
            Assert.Contains("[opens file]", phone.Screen);
        }

        [Fact]
        public async Task BrowseFromTheLeftMenuFiltersByUnitAndExecutor()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("binhtt", "/MasterDetailPage_MainView/NavigationPage/ThongKeChiDaoListView");
            phone.Do("tap " + phone.Find("[menu] open"));

            phone.Do("tap " + phone.Find("Danh sách chỉ đạo"));
            Assert.StartsWith("== Menu_DanhSachChiDaoView", phone.Screen);
            Assert.Contains("Xây dựng kế hoạch chuyển đổi số", phone.Screen);
            Assert.Contains("Rà soát hồ sơ đất đai", phone.Screen);

            // The unit and executor pickers filter the list only after this switch is turned on.
            phone.Do("tap " + phone.Find("[switch] off"));
            phone.Do("pick " + phone.Find("Chọn đơn vị") + " 5");
            Assert.DoesNotContain("Xây dựng kế hoạch chuyển đổi số", phone.Screen);
            Assert.Contains("Rà soát hồ sơ đất đai", phone.Screen);

            phone.Do("pick " + phone.Find("Chọn đơn vị") + " 1");
            phone.Do("pick " + phone.Find("Chọn người thực hiện") + " 1");
            Assert.Contains("Xây dựng kế hoạch chuyển đổi số", phone.Screen);
            Assert.DoesNotContain("Rà soát hồ sơ đất đai", phone.Screen);
        }

        [Fact]
        public async Task DateRangePickedInTheModalFiltersTheList()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("binhtt", Browse);
            phone.Do("tap " + phone.Find("[switch] off"));

            // The date field starts at today. Tapping it opens the range picker modal.
            phone.Do("tap " + phone.Find(DateTime.Today.ToString("dd/MM/yyyy")));
            Assert.StartsWith("== CalendarMutiDateView", phone.Screen);
            int first = phone.Find("[date]");
            // The modal's two date pickers are adjacent: the start date first, then the end date.
            phone.Do($"pick {first} {DateTime.Today.AddDays(-4):yyyy-MM-dd}");
            phone.Do($"pick {first + 1} {DateTime.Today.AddDays(-2):yyyy-MM-dd}");
            phone.Do("tap " + phone.Find("Chọn"));

            Assert.StartsWith("== Menu_DanhSachChiDaoView", phone.Screen);
            Assert.Contains($"{DateTime.Today.AddDays(-4):dd/MM/yyyy} | - | {DateTime.Today.AddDays(-2):dd/MM/yyyy}", phone.Screen);
            // Only one row falls in the picked range.
            Assert.Single(phone.Screen.Split('\n'), l => l.Contains("[row]") && l.Contains("Xây dựng kế hoạch chuyển đổi số"));
            Assert.DoesNotContain("Rà soát hồ sơ đất đai", phone.Screen);
        }

        [Fact]
        public async Task CreateAsksForAUnitThenStoresTheDirective()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("binhtt", Browse);
            phone.Do("tap " + phone.Find("Thêm mới"));
            phone.Do("type " + phone.Find("Nhập nội dung") + " Kiểm tra tiến độ giải ngân");

            phone.Do("tap " + phone.Find("Lưu"));
            Assert.StartsWith("== ThemMoiChiDaoView", phone.Screen);
            Assert.Contains("[toast] Chưa chọn đơn vị thực hiện", phone.Screen);
            // A rejected save stores nothing, so the server still holds its 2 directives.
            Assert.Equal(2, phone.Server.ChiDao.Count);

            phone.Do("pick " + phone.Find("Chọn đơn vị") + " 3");
            phone.Do("tap " + phone.Find("Lưu"));
            Assert.StartsWith("== Menu_DanhSachChiDaoView", phone.Screen);
            var stored = phone.Server.ChiDao.Last();
            Assert.Equal(("Kiểm tra tiến độ giải ngân", 3, 2), (stored.NoiDungCongViec, stored.DonViThucHienID.Value, stored.NguoiChiDaoID));

            phone.Do("tap " + phone.Find("[menu] open"));
            phone.Do("tap " + phone.Find("Danh sách chỉ đạo"));
            Assert.Contains("Nội dung: Kiểm tra tiến độ giải ngân", phone.Screen);
        }

        [Fact]
        public async Task EditChangesTheDirective()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("binhtt", Browse);

            phone.Do("tap " + After(phone, "Rà soát hồ sơ đất đai", "description"));
            Assert.StartsWith("== Menu_SuaChiDaoView", phone.Screen);
            Assert.Contains("Nhập nội dung: Rà soát hồ sơ đất đai tồn đọng trên địa bàn", phone.Screen);
            // The edit page is filled from the stored directive, including its deadline of
            // yesterday.
            Assert.Contains($"[date] {DateTime.Today.AddDays(-1):yyyy-MM-dd}", phone.Screen);

            phone.Do("type " + phone.Find("Nhập nội dung") + " Rà soát hồ sơ đất đai năm nay");
            phone.Do("tap " + phone.Find("Lưu"));

            Assert.StartsWith("== Menu_DanhSachChiDaoView", phone.Screen);
            var stored = phone.Server.ChiDao.Single(c => c.ChiDaoID == 2);
            // Only the content was edited; the unit and executor keep their stored values.
            Assert.Equal(("Rà soát hồ sơ đất đai năm nay", 4, 5), (stored.NoiDungCongViec, stored.DonViThucHienID.Value, stored.NguoiThucHienID.Value));
        }

        [Fact]
        public async Task DeleteRemovesTheDirectiveOnlyWhenConfirmed()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("binhtt", Browse);

            phone.Do("tap " + After(phone, "Rà soát hồ sơ đất đai", "delete_forever"));
            Assert.Contains("Xác nhận xóa ?", phone.Screen);
            phone.Do("no");
            Assert.Contains("Rà soát hồ sơ đất đai", phone.Screen);
            // Answering "no" leaves the directive on the server as well as on the screen.
            Assert.False(phone.Server.ChiDao.Single(c => c.ChiDaoID == 2).IsDeleted);

            phone.Do("tap " + After(phone, "Rà soát hồ sơ đất đai", "delete_forever"));
            phone.Do("yes");
            Assert.Contains("[toast] Xóa thành công.", phone.Screen);
            Assert.DoesNotContain("Rà soát hồ sơ đất đai", phone.Screen);
            Assert.True(phone.Server.ChiDao.Single(c => c.ChiDaoID == 2).IsDeleted);
        }

        [Fact]
        public async Task ListLabelsTheDeadlineAndAnEditOfADeletedDirectiveSaysItFailed()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("binhtt", Browse);
            Assert.Contains("Rà soát hồ sơ đất đai tồn đọng trên địa bàn | Nơi phát hành: | Hạn xử lý: ", phone.Screen);
            Assert.DoesNotContain("Ngày chỉ đạo", phone.Screen);

            phone.Do("tap " + After(phone, "Rà soát hồ sơ đất đai", "description"));
            // The directive is deleted on the server after its edit page has opened. The save then
            // fails and the page stays open.
            phone.Server.ChiDao.Single(c => c.ChiDaoID == 2).IsDeleted = true;
            phone.Do("type " + phone.Find("Nhập nội dung") + " Rà soát hồ sơ đất đai năm nay");
            phone.Do("tap " + phone.Find("Lưu"));

            Assert.StartsWith("== Menu_SuaChiDaoView", phone.Screen);
            Assert.Contains("[toast] Lưu không thành công", phone.Screen);
        }
    }
}
