using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CyviRo.Host.Platform;
using Prism.Common;
using Prism.Navigation;
using Xunit;

namespace CyviRo.Tests
{
    public class LichCongTacTests
    {
        /// <summary>
        /// A saved session of a seed user, then the page opened over the start page; a tab's view
        /// model is made active as selecting its tab does.
        /// </summary>
        static void Open(AppDriver phone, string userName, string page)
        {
            var u = phone.Server.Users.First(x => x.UserName == userName);
            var s = App._appSetting;
            s.UserID = u.UserID;
            s.DonViID = u.DonViID;
            s.PhongBanID = u.PhongBanID.ToString();
            s.PhanQuyen = u.PhanQuyen;
            s.UserName = u.UserName;
            s.FullName = u.HoTen;
            HeadlessPlatform.Ui.Invoke(() => Navigation(phone).NavigateAsync("/" + page));
            phone.Do("wait");
            HeadlessPlatform.Ui.Invoke(() =>
            {
                if (PageUtilities.GetCurrentPage(phone.App.MainPage).BindingContext is Prism.IActiveAware tab)
                    tab.IsActive = true;
            });
            phone.Do("wait");
        }

        static INavigationService Navigation(AppDriver phone)
        {
            var viewModel = PageUtilities.GetCurrentPage(phone.App.MainPage).BindingContext;
            return (INavigationService)typeof(ViewModels.ViewModelBase).GetProperty("NavigationService", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewModel);
        }

        [Fact]
        public async Task ScheduleTabShowsTheApprovedEntriesOfEachKindByDay()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "LichCongTacView");

            Assert.StartsWith("== LichCongTacView", phone.Screen);
            Assert.Contains("-- " + System.DateTime.Today.AddDays(1).ToString("dd/MM/yyyy") + " --", phone.Screen);
            Assert.Contains("08:30 | Thêm vào lịch | Họp Phòng Tài nguyên và Môi trường", phone.Screen);
            Assert.DoesNotContain("Tiếp công dân định kỳ", phone.Screen);

            phone.Do("tap " + phone.Find("Phòng ban"));
            Assert.DoesNotContain("Họp Phòng Tài nguyên và Môi trường", phone.Screen);
            Assert.Contains("Họp giao ban lãnh đạo UBND Quận", phone.Screen);
        }
    }
}
