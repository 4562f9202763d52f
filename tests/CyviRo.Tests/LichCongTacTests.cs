/*
 * Checks the schedule screens end to end by driving the app headlessly through AppDriver against
 * its in-memory server. Each test starts its own driver and may edit the server's seed records
 * first. It then signs a seed user in through Open, acts on the rendered screen text, and asserts
 * on that text and on the server's records. Each element on the screen is addressed by the number
 * before its dot, which Find and RowButton return and the "tap", "pick" and "type" commands take.
 * Open writes into the static App._appSetting, so the session it sets stays in place for later
 * calls within a test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CyviRo.Host.Platform;
using Prism.Common;
using Plugin.Calendars;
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
            // First throws when no seed user has this name, so a misspelt name fails here instead
            // of opening a page with no session.
            var u = phone.Server.Users.First(x => x.UserName == userName);
            var s = App._appSetting;
            s.UserID = u.UserID;
            s.DonViID = u.DonViID;
            // The setting holds this value as a string, so the user's value is converted.
            s.PhongBanID = u.PhongBanID.ToString();
            s.PhanQuyen = u.PhanQuyen;
            s.UserName = u.UserName;
            s.FullName = u.HoTen;
            // The leading "/" makes the navigation absolute, so the page replaces the stack
            // instead of being pushed onto the current page. The navigation runs through the UI
            // dispatcher.
            HeadlessPlatform.Ui.Invoke(() => Navigation(phone).NavigateAsync("/" + page));
            // Lets the navigation finish before the current page is looked up for activation.
            phone.Do("wait");
            HeadlessPlatform.Ui.Invoke(() =>
            {
                // Only binding contexts that implement IActiveAware are touched; other pages stay
                // as navigated, and the following wait lets work started by activation settle.
                if (PageUtilities.GetCurrentPage(phone.App.MainPage).BindingContext is Prism.IActiveAware tab)
                    tab.IsActive = true;
            });
            phone.Do("wait");
        }

        static INavigationService Navigation(AppDriver phone)
        {
            // The property is read by reflection off ViewModelBase, so the current page's binding
            // context must derive from it. Navigation then starts from that page's own service.
            var viewModel = PageUtilities.GetCurrentPage(phone.App.MainPage).BindingContext;
            return (INavigationService)typeof(ViewModels.ViewModelBase).GetProperty("NavigationService", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewModel);
        }

        /// <summary>The number of the first "[button] name" after the row that shows rowText.</summary>
        static int RowButton(AppDriver phone, string rowText, string name)
        {
            // Drops every line before the first row line containing rowText, but the later search
            // runs on into following rows. So a row without this button yields the next row's
            // button.
            var lines = phone.Screen.Split('\n').SkipWhile(l => !(l.Contains("[row]") && l.Contains(rowText)));
            var line = lines.FirstOrDefault(l => l.Contains("[button] " + name));
            Assert.True(line != null, "no " + name + " under \"" + rowText + "\" on\n" + phone.Screen);
            // For example "  12. [button] done" trims to "12. [button] done", splits at the first
            // '.', and parses to 12.
            return int.Parse(line.TrimStart().Split('.')[0]);
        }

        [Fact]
        public async Task ScheduleTabShowsTheApprovedEntriesOfEachKindByDay()
        {
            // await using disposes the driver when the test ends, including when an assertion
            // fails.
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "LichCongTacView");

            Assert.StartsWith("== LichCongTacView", phone.Screen);
            // Seed entries are grouped under day headers written as dd/MM/yyyy; this one is for
            // tomorrow.
            Assert.Contains("-- " + System.DateTime.Today.AddDays(1).ToString("dd/MM/yyyy") + " --", phone.Screen);
            Assert.Contains("08:30 | Thêm vào lịch | Họp Phòng Tài nguyên và Môi trường", phone.Screen);
            // This title belongs to entry 2 (the 14:00 row approved in a later test), which is not
            // shown until its TrangThaiDuyet is 1.
            Assert.DoesNotContain("Tiếp công dân định kỳ", phone.Screen);

            // Switching tabs replaces the list: the 08:30 entry goes and the unit meeting appears.
            phone.Do("tap " + phone.Find("Phòng ban"));
            Assert.DoesNotContain("Họp Phòng Tài nguyên và Môi trường", phone.Screen);
            Assert.Contains("Họp giao ban lãnh đạo UBND Quận", phone.Screen);

            // A phone set to another calendar (ar-SA: Umm al-Qura) reads the server's dd/MM/yyyy all the same.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("ar-SA");
            try
            {
                // Do returns the screen after the tap, so the assertion reads the list rebuilt
                // while ar-SA is the default culture.
                Assert.Contains("Họp Phòng Tài nguyên và Môi trường", phone.Do("tap " + phone.Find("Cá nhân")));
            }
            finally
            {
                // Reset in finally so that a failing assertion cannot leave later tests running
                // under ar-SA.
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        [Fact]
        public async Task AddingAnEntryToTheDeviceCalendarTwiceGivesTheDuplicateToast()
        {
            await using var phone = await AppDriver.StartAsync();
            // Setting entry 2's TrangThaiDuyet to 1 before the page opens brings it onto the
            // department tab.
            phone.Server.LichCongTac.Single(l => l.LichCongTacID == 2).TrangThaiDuyet = 1;
            Open(phone, "admin", "LichCongTacView");

            // The add-to-calendar button is the element numbered right after the title's line,
            // hence +1.
            int add = phone.Find("Họp Phòng Tài nguyên và Môi trường") + 1;
            phone.Do("tap " + add);
            Assert.Contains("[toast] Thêm vào lịch thành công", phone.Screen);
            // A second tap on the same entry gives the duplicate toast instead of adding a second
            // event.
            phone.Do("tap " + add);
            Assert.Contains("[toast] Đã được thêm vào lịch", phone.Screen);
            // Another meeting in the same room is not the one added.
            phone.Do("tap " + phone.Find("Phòng ban"));
            // This is entry 2, which the earlier assignment made visible.
            phone.Do("tap " + (phone.Find("Tiếp công dân định kỳ") + 1));
            Assert.Contains("[toast] Thêm vào lịch thành công", phone.Screen);

            // Single requires exactly one calendar of this name, so both adds must go into the
            // same calendar.
            var calendar = (await CrossCalendars.Current.GetCalendarsAsync()).Single(c => c.Name == "Dashboard_TALLERIA_LichTrinh1");
            var events = await CrossCalendars.Current.GetEventsAsync(calendar, DateTime.Today, DateTime.Today.AddDays(30));
            // Both added events carry the room's name, so the filter picks exactly these two. They
            // start tomorrow at 8.5 h (08:30) and 14 h, sorted so the order of adding does not
            // matter. The duplicate tap added no third event.
            Assert.Equal(new[] { 8.5, 14 }.Select(h => DateTime.Today.AddDays(1).AddHours(h)), events.Where(e => e.Name == "Hội trường UBND Quận").Select(e => e.Start).OrderBy(d => d));
        }

        [Fact]
        public async Task AMeetingAlreadyStartedIsNotAddedToTheCalendar()
        {
            await using var phone = await AppDriver.StartAsync();
            // DateTime.Today has no time part, so the meeting now starts at midnight, which has
            // passed whenever the test runs.
            phone.Server.LichCongTac.Single(l => l.LichCongTacID == 1).NgayHop = DateTime.Today;
            Open(phone, "admin", "LichCongTacView");

            // Taps the add-to-calendar button that follows the title.
            phone.Do("tap " + (phone.Find("Họp giao ban lãnh đạo") + 1));

            Assert.Contains("[toast] Lịch đã quá giờ nhắc nhở", phone.Screen);
        }

        [Fact]
        public async Task WeeklyScheduleDownloadsAsThePdfOfTheWeek()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "LichCongTacView");

            phone.Do("tap " + phone.Find("[toolbar] Tải lịch tuần"));

            Assert.Contains("[opens file] ", phone.Screen);
            // Searches every folder under XDG_DATA_HOME; Single fails if no matching file, or more
            // than one, is there.
            string pdf = File.ReadAllText(Directory.GetFiles(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "lichquan11_*.pdf", SearchOption.AllDirectories).Single());
            // Read as text, the file must begin with the PDF 1.4 header.
            Assert.StartsWith("%PDF-1.4", pdf);
            // The PDF text is matched without diacritics, with two spaces between the time and the
            // title.
            Assert.Contains(DateTime.Today.ToString("dd/MM/yyyy") + " 08:00  Hop giao ban lanh dao UBND Quan", pdf);
        }

        [Fact]
        public async Task NewScheduleWithTwoParticipantsWaitsForApproval()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "LichCongTacView");

            // The floating add button is found by its view type name.
            phone.Do("tap " + phone.Find("DraggableViewCustom"));
            Assert.StartsWith("== ThemSua_LichView \"Thêm mới lịch công tác\"", phone.Screen);
            // "pick" takes an element number and a value: time as HH:mm, date as yyyy-MM-dd,
            // pickers as an index.
            phone.Do("pick " + phone.Find("[time]") + " 10:15");
            phone.Do("pick " + phone.Find("[date]") + " " + DateTime.Today.AddDays(2).ToString("yyyy-MM-dd"));
            phone.Do("pick " + phone.Find("Chọn lịch") + " 2");
            phone.Do("pick " + phone.Find("Chọn người chủ trì") + " 1");
            phone.Do("pick " + phone.Find("Chọn địa điểm") + " 1");
            phone.Do("type " + phone.Find("Nhập nội dung:") + " Họp triển khai kế hoạch năm mới");
            // Opens the in-house attendee picker; each person's tick is the element after their
            // row.
            phone.Do("tap " + phone.Find("playlist_add"));
            phone.Do("tap " + (phone.Find("[row] Hoàng Minh Đức") + 1));
            phone.Do("tap " + (phone.Find("[row] Vũ Thu Hà") + 1));
            // Saving the picker returns to the form, where the chosen names are listed, each
            // followed by a comma.
            phone.Do("tap " + phone.Find("[toolbar] Lưu"));
            Assert.Contains("Hoàng Minh Đức, Vũ Thu Hà,", phone.Screen);
            phone.Do("tap " + phone.Find("[button] Lưu"));

            Assert.Contains("[toast] Lưu thành công", phone.Screen);
            // Last relies on the server appending the new entry at the end of its list.
            var saved = phone.Server.LichCongTac.Last();
            // 10:15 is 10.25 hours. Attendee ids are stored each followed by a comma as "5,6,",
            // and a new entry has TrangThaiDuyet 0. Picker indexes 2 and 1 saved LoaiLichID 2 and
            // PhongHopID "PH1".
            Assert.Equal((DateTime.Today.AddDays(2).AddHours(10.25), "5,6,", 0, "PH1", 2), (saved.NgayHop, saved.ThanhPhanTrongID, saved.TrangThaiDuyet, saved.PhongHopID, saved.LoaiLichID));
            Open(phone, "admin", "NavigationPage/DanhSachSachDuyetLichView");
            // The approval list shows the new entry's time as "10:15:00, ".
            Assert.Contains("10:15:00, " , phone.Screen);
        }

        [Fact]
        public async Task ApprovingAnEntryPutsItOnTheUnitSchedule()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "binhtt", "NavigationPage/DanhSachSachDuyetLichView");

            // Taps the approve button on the 14:00 row; a confirmation is asked before anything is
            // sent.
            phone.Do("tap " + RowButton(phone, "14:00:00", "done"));
            Assert.Contains("Ông/Bà có chắc muốn duyệt?", phone.Screen);
            phone.Do("yes");

            Assert.Contains("[toast] Duyệt thành công.", phone.Screen);
            var entry = phone.Server.LichCongTac.Single(l => l.LichCongTacID == 2);
            // Approval sets TrangThaiDuyet to 1 and records 2 in NguoiDuyetID.
            Assert.Equal((1, 2), (entry.TrangThaiDuyet, entry.NguoiDuyetID));
        }

        [Fact]
        public async Task PostponedEntryLeavesTheSchedule()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "NavigationPage/DanhSachSachDuyetLichView");

            // Postponing the 08:30 row (entry 4) needs no confirmation.
            phone.Do("tap " + RowButton(phone, "08:30:00", "cancel"));

            Assert.Contains("[toast] Hoãn lịch thành công.", phone.Screen);
            Assert.True(phone.Server.LichCongTac.Single(l => l.LichCongTacID == 4).IsHoan);
            // Reopening the schedule shows that entry 4, once IsHoan, no longer appears on the
            // default tab.
            Open(phone, "admin", "LichCongTacView");
            Assert.DoesNotContain("Họp Phòng Tài nguyên và Môi trường", phone.Screen);
        }

        [Fact]
        public async Task DeletedEntryLeavesTheApprovalList()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "NavigationPage/DanhSachSachDuyetLichView");

            // Deleting asks for confirmation, answered by "yes".
            phone.Do("tap " + RowButton(phone, "09:00:00", "delete"));
            phone.Do("yes");

            Assert.Contains("[toast] Xóa thành công.", phone.Screen);
            Assert.DoesNotContain("09:00:00", phone.Screen);
            // The entry stays in the server's list with IsDeleted set, while the approval list
            // drops its row.
            Assert.True(phone.Server.LichCongTac.Single(l => l.LichCongTacID == 3).IsDeleted);
        }

        [Fact]
        public async Task EditOpensTheEntryFilledInAndSavesTheChange()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "NavigationPage/DanhSachSachDuyetLichView");

            // Edit opens the form with the entry's content, chair and in-house attendees loaded
            // from the server.
            phone.Do("tap " + RowButton(phone, "08:00:00", "edit"));
            Assert.StartsWith("== ThemSua_LichView \"Sửa lịch\"", phone.Screen);
            Assert.Contains("[editor] Nhập nội dung: Họp giao ban lãnh đạo UBND Quận", phone.Screen);
            Assert.Contains("[picker] Chọn người chủ trì: Trần Thị Bình", phone.Screen);
            Assert.Contains("[entry] Chọn thành phần tham dự trong cơ quan: Trần Thị Bình, Nguyễn Văn An, Phạm Thị Dung,", phone.Screen);
            phone.Do("type " + phone.Find("Nhập nội dung chuẩn bị") + " Văn phòng chuẩn bị báo cáo tuần");
            phone.Do("tap " + phone.Find("[button] Lưu"));

            Assert.Contains("[toast] Lưu thành công", phone.Screen);
            var entry = phone.Server.LichCongTac.Single(l => l.LichCongTacID == 1);
            // The three preloaded attendees are saved in their displayed order as "2,1,4,", with
            // the chair as CanBoID_ChuTri 2.
            Assert.Equal(("Văn phòng chuẩn bị báo cáo tuần", "2,1,4,", 2), (entry.ChuanBi, entry.ThanhPhanTrongID, entry.CanBoID_ChuTri));
        }

        [Fact]
        public async Task ChangingAScheduleAsksForAReasonThenWaitsForApprovalAgain()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "NavigationPage/DanhSachSachDuyetLichView");

            phone.Do("tap " + RowButton(phone, "08:30:00", "replay"));
            Assert.StartsWith("== DoiLichView", phone.Screen);
            phone.Do("pick " + phone.Find("[time]") + " 15:30");
            phone.Do("pick " + phone.Find("[date]") + " " + DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));
            // Saving without a reason shows a toast and stays on the form.
            phone.Do("tap " + phone.Find("[button] Lưu"));
            Assert.Contains("[toast] Vui lòng nhập lý do.", phone.Screen);
            phone.Do("type " + phone.Find("Nhập lý do đổi lịch") + " Lãnh đạo bận họp");
            phone.Do("tap " + phone.Find("[button] Lưu"));

            // After a valid save the app returns to the approval list.
            Assert.StartsWith("== DanhSachSachDuyetLichView", phone.Screen);
            Assert.Contains("15:30:00, ", phone.Screen);
            var entry = phone.Server.LichCongTac.Single(l => l.LichCongTacID == 4);
            // 15:30 is 15.5 hours; the reason is stored and TrangThaiDuyet goes back to 0.
            Assert.Equal((DateTime.Today.AddDays(3).AddHours(15.5), "Lãnh đạo bận họp", 0), (entry.NgayHop, entry.LyDoDoi, entry.TrangThaiDuyet));
        }

        [Fact]
        public async Task PersonalScheduleNeedsContentAndShowsOnMySchedule()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "havt", "NavigationPage/DangKyLichCaNhanView");

            // An empty content field is rejected before anything is sent.
            phone.Do("tap " + phone.Find("[button] Lưu"));
            Assert.Contains("[toast] Vui lòng nhập nội dung.", phone.Screen);
            // Picks by number directly, so this needs the time picker to be element 2 on this
            // page.
            phone.Do("pick 2 23:00");
            phone.Do("type " + phone.Find("Nhập nội dung") + " Đi công tác cơ sở");
            phone.Do("tap " + phone.Find("[button] Lưu"));

            Assert.Contains("[toast] Đăng ký thành công..!.", phone.Screen);
            var entry = phone.Server.LichCongTac.Last();
            // Only the time was picked, so the date stays today and the start becomes today at
            // 23:00.
            Assert.Equal(("Đi công tác cơ sở", true, 6, DateTime.Today.AddHours(23)), (entry.NoiDungCongViec, entry.IsCaNhan, entry.CreatedUserID, entry.NgayHop));
            Open(phone, "havt", "LichCongTacView");
            Assert.Contains("23:00 | Thêm vào lịch | Đi công tác cơ sở", phone.Screen);
        }

        [Fact]
        public async Task PersonalScheduleFromTheMenuTakesTheRangeTheCalendarShows()
        {
            await using var phone = await AppDriver.StartAsync();
            // OpenAs opens the full shell (master-detail over tabs) so the menu is reachable.
            phone.OpenAs("admin", "/MasterDetailPage_MainView/NavigationPage/MainTabbedPageView");
            phone.Do("tap " + phone.Find("[menu] open"));
            phone.Do("tap " + phone.Find("Lịch cá nhân"));
            // Tapping today's date opens the multi-date calendar.
            phone.Do("tap " + phone.Find(DateTime.Today.ToString("dd/MM/yyyy")));
            Assert.StartsWith("== CalendarMutiDateView", phone.Screen);
            phone.Do("tap " + phone.Find("[button] Chọn"));

            Assert.StartsWith("== DangKyLichCaNhanView", phone.Screen);
            // Both the start and the end of the chosen range come back as today, so exactly two
            // tappable date lines show it.
            Assert.Equal(2, phone.Screen.Split('\n').Count(l => l.Contains("[tap] " + DateTime.Today.ToString("dd/MM/yyyy"))));
        }

        [Fact]
        public async Task EditingAnEntryGoneFromTheServerGoesBackInsteadOfABlankForm()
        {
            await using var phone = await AppDriver.StartAsync();
            Open(phone, "admin", "NavigationPage/DanhSachSachDuyetLichView");
            // The entry is deleted after the list has loaded, so its row is still shown when edit
            // is tapped.
            phone.Server.LichCongTac.Single(l => l.LichCongTacID == 1).IsDeleted = true;

            phone.Do("tap " + RowButton(phone, "08:00:00", "edit"));

            Assert.Contains("[toast] Tải dữ liệu không thành công", phone.Screen);
            // The failed load returns to the list instead of leaving an empty form.
            Assert.StartsWith("== DanhSachSachDuyetLichView", phone.Screen);
        }

        [Fact]
        public async Task AttendeePickerShowsAllAgainWhenTheSearchIsClearedAndTicksOnlyTheChosenCodes()
        {
            await using var phone = await AppDriver.StartAsync();
            // An outside guest whose name holds "11" lets the search keep exactly one row.
            phone.Server.ThanhPhanNgoai.Add(new ApiServer.KhachMoi { Ma = "N11", Ten = "UBND Phường 11", NameSort = "Phường" });
            Open(phone, "admin", "LichCongTacView");
            phone.Do("tap " + phone.Find("DraggableViewCustom"));
            phone.Do("tap " + phone.Find("playlist_add"));
            phone.Do("tap " + (phone.Find("[row] Hoàng Minh Đức") + 1));
            phone.Do("tap " + phone.Find("[toolbar] Lưu"));
            // The second "playlist_add" line (ElementAt is zero-based) opens the outside-attendee
            // picker; its number is reused across reopenings.
            int outside = int.Parse(phone.Screen.Split('\n').Where(l => l.Contains("playlist_add")).ElementAt(1).TrimStart().Split('.')[0]);

            phone.Do("tap " + outside);
            // Searching "11" hides the other outside guests.
            phone.Do("type " + phone.Find("Tìm kiếm thành viên") + " 11");
            Assert.DoesNotContain("Sở Nội vụ", phone.Screen);
            // Typing nothing after the number clears the search, and the full list returns.
            phone.Do("type " + phone.Find("Tìm kiếm thành viên") + " ");
            Assert.Contains("Sở Nội vụ", phone.Screen);
            phone.Do("tap " + (phone.Find("[row] UBND Phường 11") + 1));
            phone.Do("tap " + phone.Find("[toolbar] Lưu"));
            // Opened again and left with the back key: the ticks follow the chosen codes, "N11,".
            phone.Do("tap " + outside);
            // Leaving with back discards nothing chosen earlier; the next save keeps only the code
            // saved before.
            phone.Do("back");
            phone.Do("tap " + outside);
            phone.Do("tap " + phone.Find("[toolbar] Lưu"));

            Assert.Contains("[entry] Chọn thành phần tham dự ngoài cơ quan: UBND Phường 11,", phone.Screen);
        }
    }
}
