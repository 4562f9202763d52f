/*
 * Drives the document annotation screens through AppDriver: each test starts a fresh phone and
 * server, opens a page as a seeded user, issues console commands, and checks both the printed
 * screen and the server's in-memory store. The list tests pick rows by matching screen text and
 * then use the console number of a nearby element. The drawing tests read back the PNG the app
 * uploaded, through NewestPng, and check pixel transparency. The forward tests record how many
 * processing steps the server holds before forwarding, so they can look only at the steps the
 * forward adds.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Xunit;

namespace CyviRo.Tests
{
    public class AnnotationTests
    {
        /// <summary>The newest annotation image the server holds, decoded.</summary>
        static SKBitmap NewestPng(AppDriver phone)
        {
            // Picks the most recently written upload matching butphe_*.png, so it returns the
            // image saved by the latest tap on Lưu; Last throws if no such file exists yet.
            var file = new DirectoryInfo(phone.Server.UploadsPath).GetFiles("butphe_*.png").OrderBy(f => f.LastWriteTimeUtc).Last();
            return SKBitmap.Decode(file.FullName);
        }

        [Fact]
        public async Task PendingAnnotationsListOpensTheDetail()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.OpenAs("admin", "/DanhSachButPheView");
            Assert.StartsWith("== DanhSachButPheView", phone.Screen);
            // The pending list must show exactly ten rows carrying the document-number label.
            Assert.Equal(10, phone.Screen.Split('\n').Count(l => l.Contains("[row] Số văn bản")));

            int row = phone.Find("[row] Số văn bản: 309/CV-UBND");
            // Console numbers follow screen order, so the first description button numbered above
            // the matched row is that row's own button. For example, with the row at 7 and buttons
            // at 4, 8 and 12, this taps 8.
            phone.Do("tap " + phone.Screen.Split('\n').Select(l => l.Trim()).Where(l => l.EndsWith("[button] description"))
                .Select(l => int.Parse(l.Split('.')[0])).First(n => n > row));
            Assert.StartsWith("== ChiTietVanBanView", phone.Screen);
            Assert.Contains("Trích yếu: Về việc tăng cường quản lý trật tự đô thị", phone.Screen);
        }

        [Fact]
        public async Task DateListFromTheMenuShowsThatDaysAnnotations()
        {
            await using var phone = await AppDriver.StartAsync();
            // An extra annotation dated now is seeded before the app loads the list, so the date
            // filter has an entry beside the seed data.
            phone.Server.ButPhe.Add(new ApiServer.ButPhe { ButPheID = 9, VanBanDenID = 3, QuaTrinhID = 4, UserID = 2, NoiDung = "Báo cáo trước thứ Sáu.", Ngay = DateTime.Now });
            phone.OpenAs("admin", "/MasterDetailPage_MainView/NavigationPage/MainTabbedPageView");
            phone.Do("tap " + phone.Find("[menu] open"));
            phone.Do("tap " + phone.Find("Danh sách bút phê"));

            Assert.StartsWith("== DanhSachVanBanButPheView", phone.Screen);
            Assert.Contains("[row] Số văn bản: 87/TB-STC", phone.Screen);

            // Two days back has no annotation. Three days back lists only the other document, and
            // one day back only the first, so the list holds just the picked day's entries.
            phone.Do("pick " + phone.Find("[date]") + " " + DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"));
            Assert.Contains("Không có kết quả", phone.Screen);

            phone.Do("pick " + phone.Find("[date]") + " " + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"));
            Assert.Contains("[row] Số văn bản: 45/KH-UBND", phone.Screen);
            Assert.Contains("Người bút phê: Trần Thị Bình", phone.Screen);
            Assert.DoesNotContain("87/TB-STC", phone.Screen);

            phone.Do("pick " + phone.Find("[date]") + " " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            Assert.Contains("[row] Số văn bản: 87/TB-STC", phone.Screen);
            Assert.DoesNotContain("45/KH-UBND", phone.Screen);
        }

        [Fact]
        public async Task DrawnAnnotationIsUploadedAndGoesWithTheForward()
        {
            await using var phone = await AppDriver.StartAsync();
            // Parameters go as name/value pairs; the last value is a bool, not a string.
            phone.OpenAs("admin", "/DanhSachVanBanView", "PhongBanID", "0", "nguoiXuLyID", "0", "trangThai", "QH", "LoaiVanBan", "VanBanDen", "isCheckClickTong", true);
            phone.Do("tap " + phone.Find("[button] send"));

            phone.Do("tap " + phone.Find("image pen"));
            Assert.StartsWith("== CanvesButPheView", phone.Screen);
            // Each draw command is a stroke through the listed x,y points. This one runs 10,10 to
            // 60,60 to 120,40, and the next is a horizontal line at y=200.
            phone.Do("draw " + phone.Find("[canvas]") + " 10,10 60,60 120,40");
            phone.Do("draw " + phone.Find("[canvas]") + " 20,200 200,200");
            phone.Do("tap " + phone.Find("Lưu"));

            Assert.StartsWith("== ButPheVanBanView", phone.Screen);
            Assert.Contains("[tap] image butphe_", phone.Screen);
            using (var png = NewestPng(phone))
            {
                // The point 35,35 lies on the first segment and 100,200 on the second stroke, so
                // both must be painted. The point 300,500 lies away from every stroke and must
                // stay fully transparent.
                Assert.True(png.GetPixel(35, 35).Alpha > 0 && png.GetPixel(100, 200).Alpha > 0);
                Assert.Equal(0, png.GetPixel(300, 500).Alpha);
            }

            phone.Do("tap " + phone.Find("[tap] image butphe_"));
            Assert.StartsWith("== ChatModalImageView", phone.Screen);
            phone.Do("back");

            phone.Do("tap " + phone.Find("Tham mưu/Xử lý"));
            phone.Do("tap " + phone.Find("Người dùng"));
            phone.Do("tap " + phone.Find("[tap] Vũ Thu Hà"));
            phone.Do("tap " + phone.Find("Lưu"));
            phone.Do("tap " + phone.Find("[button] Chuyển"));
            Assert.StartsWith("== DanhSachVanBanView", phone.Screen);
            // The newest annotation record on the server must carry the uploaded image's /Uploads
            // path, which shows the drawing went with the forward.
            Assert.StartsWith("/Uploads/butphe_", phone.Server.ButPhe.Last().Image);
        }

        [Fact]
        public async Task RefreshClearsTheStrokes()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/DanhSachVanBanView", "PhongBanID", "0", "nguoiXuLyID", "0", "trangThai", "QH", "LoaiVanBan", "VanBanDen", "isCheckClickTong", true);
            phone.Do("tap " + phone.Find("[button] send"));
            phone.Do("tap " + phone.Find("image pen"));
            phone.Do("draw " + phone.Find("[canvas]") + " 10,10 60,60 120,40");

            // Refresh comes after a stroke and before saving, so the saved PNG must have every
            // pixel transparent.
            phone.Do("tap " + phone.Find("ic_refresh_white.png"));
            phone.Do("tap " + phone.Find("Lưu"));

            using (var png = NewestPng(phone))
                Assert.All(png.Pixels, p => Assert.Equal(0, p.Alpha));
        }

        [Fact]
        public async Task ForwardLeavesOutADepartmentTickedThenUnticked()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/DanhSachVanBanView", "PhongBanID", "0", "nguoiXuLyID", "0", "trangThai", "QH", "LoaiVanBan", "VanBanDen", "isCheckClickTong", true);
            phone.Do("tap " + phone.Find("[button] send"));
            // Steps already on the server are counted so the assertions below look only at the
            // ones this forward adds, through Skip(steps).
            int steps = phone.Server.QuaTrinh.Count;

            phone.Do("tap " + phone.Find("Tham mưu/Xử lý"));
            phone.Do("tap " + phone.Find("Phòng ban"));
            phone.Do("tap " + phone.Find("[tap] Phòng Nội vụ"));
            // Tapping the same department twice ticks it and then unticks it; the picker check
            // below expects it gone.
            phone.Do("tap " + phone.Find("[tap] Phòng Tài chính - Kế hoạch"));
            phone.Do("tap " + phone.Find("[tap] Phòng Tài chính - Kế hoạch"));
            phone.Do("tap " + phone.Find("Người dùng"));
            phone.Do("tap " + phone.Find("[tap] Trần Thị Bình"));
            phone.Do("tap " + phone.Find("Lưu"));
            phone.Do("tap " + phone.Find("Tham mưu: Phòng Nội vụ, Trần Thị Bình,"));
            // Reads the reopened picker's view model straight from the current page's
            // BindingContext, to see which entries are still ticked.
            var picker = (CyviRo.ViewModels.Dashboard.DanhSachButPhe.DanhSachNguoiDungViewModel)Prism.Common.PageUtilities.GetCurrentPage(phone.App.MainPage).BindingContext;
            Assert.Equal(new[] { "Phòng Nội vụ", "Trần Thị Bình" }, picker.DanhbaGrouped.SelectMany(g => g.ObjectModel).Where(x => x.isCheck).Select(x => x.TenNguoiDungOrPhongBan));
            phone.Do("tap " + phone.Find("Lưu"));
            phone.Do("tap " + phone.Find("[button] Chuyển"));
            phone.Do("yes");

            // The unticked department, ID 3, must get no new step, while the ticked one, ID 2,
            // must get one.
            Assert.DoesNotContain(phone.Server.QuaTrinh.Skip(steps), q => q.PhongBanNhanID == 3);
            Assert.Contains(phone.Server.QuaTrinh.Skip(steps), q => q.PhongBanNhanID == 2);
        }
    }
}
