/*
 * Drives the app headlessly through AppDriver to check the dashboard and the lists its tiles open.
 * Each test starts its own driver and opens the main view as a given user. It then taps, types and
 * picks elements by the index that Find returns, and asserts on the rendered Screen text. Loads
 * run without being awaited, so WaitFor polls the screen, pumping "wait" between reads, before
 * asserting on data that arrives late. Some tests change shared state, namely the server's records
 * under its lock, the global connectivity flag and the device calendar.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Xunit;

namespace CyviRo.Tests
{
    public class DashboardTests
    {
        /// <summary>
        /// Navigation path that OpenAs lands on; the screen's first line then reads "==
        /// Dashboard_MainView", as checked in the first test.
        /// </summary>
        const string Home = "/NavigationPage/Dashboard_MainView";

        /// <summary>
        /// Opens the dashboard as the user; its view model loads the counts without awaiting them, so
        /// the screen is read again until text shows (the host's idle does not cover requests in flight).
        /// </summary>
        static void OpenHome(AppDriver phone, string userName, string text)
        {
            phone.OpenAs(userName, Home);
            WaitFor(phone, text);
        }

        static void WaitFor(AppDriver phone, string text) => WaitFor(phone, () => phone.Screen.Contains(text));

        static void WaitFor(AppDriver phone, Func<bool> done)
        {
            // The condition is checked before each sleep, so this returns at once if the text is
            // already there. It gives up after 50 rounds, about 5 seconds, without failing, which
            // leaves the next Assert to report the missing text.
            for (int i = 0; i < 50 && !done(); i++)
            {
                System.Threading.Thread.Sleep(100);
                // Pumping "wait" lets the driver process queued work, so the next read of Screen
                // reflects it.
                phone.Do("wait");
            }
        }

        [Fact]
        public async Task FirstTabShowsTheServersCounts()
        {
            // await using disposes the driver when the test ends, even if an assert throws.
            await using var phone = await AppDriver.StartAsync();

            // Waiting for one tile's count keeps the asserts below from racing the unawaited load.
            OpenHome(phone, "admin", "[tap] 13 | Văn bản");

            Assert.StartsWith("== Dashboard_MainView", phone.Screen);
            Assert.Contains("[tap] 2 | Chỉ đạo", phone.Screen);
            Assert.Contains("[tap] 13 | Văn bản", phone.Screen);
            Assert.Contains("[tap] 1 | Hồ sơ", phone.Screen);
            Assert.Contains("Họp giao ban lãnh đạo UBND Quận", phone.Screen);
            Assert.Contains("Chỉ đạo theo nguồn", phone.Screen);
            Assert.Contains("[tap] Đang xử lý : | 4", phone.Screen);
        }

        [Fact]
        public async Task SyncReloadsTheCounts()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenHome(phone, "admin", "[tap] Đang xử lý : | 4");

            // The overdue directive step of admin is finished on the server meanwhile.
            lock (phone.Server)
                phone.Server.QuaTrinh.First(q => q.QuaTrinhID == 2).XuLyCuoi = true;
            // Find gives the element's index on the screen, and "tap N" acts on that index.
            phone.Do("tap " + phone.Find("Đồng bộ"));

            Assert.Contains("[toast] Đã đồng bộ dữ liệu.", phone.Screen);
            // Finishing the step drops the statistics count from 4 to 3, and it is already on
            // screen with the toast; the pending-work tile is only polled for after that.
            Assert.Contains("[tap] Đang xử lý : | 3", phone.Screen);
            WaitFor(phone, "[tap] 1 | Chỉ đạo");     // the pending-work counts come after the toast
            Assert.Contains("[tap] 1 | Chỉ đạo", phone.Screen);
        }

        [Fact]
        public async Task DepartmentUserSeesItsDepartmentsDirectives()
        {
            await using var phone = await AppDriver.StartAsync();

            OpenHome(phone, "havt", "[tap] Đang xử lý : | 2");

            // The department tile of a department role comes from its own request, not the unit's totals.
            Assert.Contains("[tap] Đang xử lý : | 2", phone.Screen);
            phone.Do("tap " + phone.Find("Đang xử lý : | 2"));
            WaitFor(phone, "Phòng Tài chính - Kế hoạch");
            Assert.StartsWith("== ThongKeChiDaoListDonViView", phone.Screen);
            Assert.Contains("Phòng Tài chính - Kế hoạch", phone.Screen);
            Assert.DoesNotContain("Văn phòng HĐND và UBND", phone.Screen);
        }

        [Fact]
        public async Task SyncOfflineSaysSoAndCanBeRetried()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenHome(phone, "admin", "[tap] Đang xử lý : | 4");

            // CrossConnectivity.Current is process-wide; the finally block sets it back so a
            // failing assert does not leave later code offline.
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
            try
            {
                phone.Do("tap " + phone.Find("Đồng bộ"));
                Assert.Contains("[toast] Không có đường truyền mạng.", phone.Screen);
            }
            finally
            {
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            }
            // A second tap after reconnecting shows that the sync button still works after the
            // refused attempt.
            phone.Do("tap " + phone.Find("Đồng bộ"));
            Assert.Contains("[toast] Đã đồng bộ dữ liệu.", phone.Screen);
        }

        [Fact]
        public async Task StatisticsRowOpensTheDirectivesBehindIt()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenHome(phone, "admin", "[tap] Đang xử lý : | 4");

            phone.Do("tap " + phone.Find("Đang xử lý : | 4"));
            WaitFor(phone, "Phòng Tài chính - Kế hoạch");
            Assert.StartsWith("== ThongKeChiDaoListDonViView", phone.Screen);
            Assert.Contains("Văn phòng HĐND và UBND", phone.Screen);
            Assert.Contains("Phòng Tài chính - Kế hoạch", phone.Screen);

            // The office's overdue count (the first count after its name).
            phone.Do("tap " + (phone.Find("Văn phòng HĐND và UBND") + 1));
            WaitFor(phone, "1123/SNV-TCBC");

            Assert.StartsWith("== ThongKeChiDaoList_ByDonViView", phone.Screen);
            Assert.Contains("1123/SNV-TCBC", phone.Screen);
            Assert.DoesNotContain("45/KH-UBND", phone.Screen);
        }

        [Fact]
        public async Task CaseFileTileOpensTheUsersOpenFiles()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenHome(phone, "admin", "[tap] Đang xử lý : | 4");

            phone.Do("tap " + phone.Find("Hồ sơ"));
            WaitFor(phone, "Phạm Quốc Huy");

            Assert.StartsWith("== TK_DanhSachHoSoCXLView", phone.Screen);
            Assert.Contains("Phạm Quốc Huy", phone.Screen);
            Assert.DoesNotContain("Đỗ Thị Mai", phone.Screen);      // finished
            Assert.DoesNotContain("Trần Văn Nam", phone.Screen);    // another user's

            // A user's overdue files, as the case-file statistics rows open them.
            phone.Open("/ThongKeHoSoListTheoPhongBanView", "user_PortalID", "5", "type", "NDQH", "phongBanID", null);
            WaitFor(phone, "Trần Văn Nam");
            Assert.StartsWith("== ThongKeHoSoListTheoPhongBanView", phone.Screen);
            Assert.Contains("Trần Văn Nam", phone.Screen);
            Assert.DoesNotContain("Lê Thị Hồng", phone.Screen);     // not yet due
        }

        [Fact]
        public async Task RemindersOpenTheirDetail()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenHome(phone, "admin", "[tap] Đang xử lý : | 4");

            phone.Do("tap " + phone.Find("Họp giao ban lãnh đạo UBND Quận"));

            Assert.StartsWith("== Model_CTNhacViecView", phone.Screen);
            // The built-in reminder shows its start as HH:mm followed by today's day and month.
            Assert.Contains("08:00 " + DateTime.Today.ToString("dd/MM"), phone.Screen);
            Assert.Contains("Họp giao ban lãnh đạo UBND Quận", phone.Screen);
            phone.Do("back");

            // Two personal reminders: each card opens its own title and time.
            var added = new[] { ("Họp chi bộ", 0, "14:30"), ("Nộp báo cáo quý", 1, "16:00") };
            foreach (var (title, day, time) in added)
            {
                phone.Do("tap " + phone.Find("Thêm nhắc việc"));
                phone.Do("type " + phone.Find("Nhập tiêu đề") + " " + title);
                // The start label is followed by a date picker (+1) and a time picker (+2). The
                // end date is set one day after the start so the entry passes the end-before-start
                // check.
                phone.Do("pick " + (phone.Find("B.Đầu") + 1) + " " + DateTime.Today.AddDays(day).ToString("yyyy-MM-dd"));
                phone.Do("pick " + (phone.Find("B.Đầu") + 2) + " " + time);
                phone.Do("pick " + (phone.Find("K.Thúc") + 1) + " " + DateTime.Today.AddDays(day + 1).ToString("yyyy-MM-dd"));
                phone.Do("tap " + phone.Find("[button] Thêm"));
            }
            foreach (var (title, day, time) in added)
            {
                // The reminder list refills after each add, so each card's title is polled for
                // before it is tapped.
                WaitFor(phone, "| " + title);
                phone.Do("tap " + phone.Find("| " + title));
                Assert.StartsWith("== Model_CTNhacViecView", phone.Screen);
                // The trailing newline pins the time and date to the end of a line, so a date that
                // only starts a longer text does not match.
                Assert.Contains(time + " " + DateTime.Today.AddDays(day).ToString("dd/MM") + "\n", phone.Screen);
                Assert.Contains(title, phone.Screen);
                phone.Do("back");
            }
        }

        [Fact]
        public async Task ImportantTasksAreCopiedIntoTheCalendarOnce()
        {
            await using var phone = await AppDriver.StartAsync();
            // The calendar is created before the sync, and the events are read back from it by the
            // same name.
            await CrossCalendars.Current.AddOrUpdateCalendarAsync(new Calendar { Name = "Dashboard_Q11_1" });

            OpenHome(phone, "admin", "[tap] Đang xử lý : | 4");
            phone.Do("tap " + phone.Find("Đồng bộ"));

            var calendar = (await CrossCalendars.Current.GetCalendarsAsync()).Single(c => c.Name == "Dashboard_Q11_1");
            var events = await CrossCalendars.Current.GetEventsAsync(calendar, DateTime.Today, DateTime.Today.AddDays(30));
            // Location holds the server task's id as a string. Sorting and comparing the whole
            // sequence catches both a missing task and a duplicated one.
            Assert.Equal(new[] { "1", "2" }, events.Select(e => e.Location).OrderBy(l => l));   // the ended task 4 stays out, none is doubled
            Assert.Equal("Nộp báo cáo tinh giản biên chế", events.Single(e => e.Location == "1").Name);
            Assert.DoesNotContain("Nộp báo cáo tinh giản biên chế", phone.Screen);   // server tasks are not the personal cards
            // Task 1 starts at 08:00 and task 2 at 14:00: the server gives no lead time, so each alerts at its start.
            Assert.Equal(new[] { TimeSpan.Zero, TimeSpan.Zero }, events.OrderBy(e => e.Location).Select(e => Assert.Single(e.Reminders).TimeBefore));
        }

        [Fact]
        public async Task PersonalReminderNeedsATitleThenLandsInTheCalendar()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenHome(phone, "admin", "[tap] Đang xử lý : | 4");
            phone.Do("tap " + phone.Find("Thêm nhắc việc"));

            // Tapping add with an empty title brings up the validation message, and "ok" dismisses
            // it.
            phone.Do("tap " + phone.Find("[button] Thêm"));
            Assert.Contains("Chưa nhập tiêu đề nhắc việc", phone.Screen);
            phone.Do("ok");

            phone.Do("type " + phone.Find("Nhập tiêu đề") + " Họp chi bộ");
            // Yesterday's end date lies before the start, which raises the confirmation that is
            // answered with "yes" before the end date is corrected.
            phone.Do("pick " + (phone.Find("K.Thúc") + 1) + " " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            phone.Do("tap " + phone.Find("[button] Thêm"));
            Assert.Contains("Ngày/giờ kết thúc không được nhỏ hơn ngày/giờ bắt đầu", phone.Screen);
            phone.Do("yes");

            phone.Do("pick " + (phone.Find("K.Thúc") + 1) + " " + DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));
            // Choosing option 1 of the repeat picker is what the recurrence read back below
            // reports as "Daily;".
            phone.Do("pick " + phone.Find("Chọn nhắc lại") + " 1");
            phone.Do("tap " + phone.Find("[button] Thêm"));

            Assert.StartsWith("== Dashboard_MainView", phone.Screen);
            WaitFor(phone, "| Họp chi bộ");
            Assert.Contains("| Họp chi bộ", phone.Screen);
            var calendar = (await CrossCalendars.Current.GetCalendarsAsync()).Single(c => c.Name == "Dashboard_Q11_1");
            var saved = (await CrossCalendars.Current.GetEventsAsync(calendar, DateTime.Today, DateTime.Today.AddDays(30))).Single(e => e.Name == "Họp chi bộ");
            // Personal reminders carry no Location, unlike the server tasks, whose ids sit there.
            Assert.Null(saved.Location);
            Assert.StartsWith("Daily;", CyviRo.App._dependency.RecurringEvents().GetRecurring(saved));
        }

        [Fact]
        public async Task TilesCountTheRowsTheirListsShow()
        {
            await using var phone = await AppDriver.StartAsync();
            // This local function re-reads Screen on each call, so it counts the rows shown at
            // that moment.
            int Rows() => phone.Screen.Split('\n').Count(l => l.Contains("[row]"));
            OpenHome(phone, "admin", "[tap] Đang xử lý : | 12");
            int title = phone.Find("Văn bản đến");
            // Screen lines are prefixed with the element index and ". ". So title + 1 is the tile
            // total right after the incoming heading, and title + 3 is its overdue count.
            Assert.Contains($"{title + 1}. [tap] Đang xử lý : | 12", phone.Screen);
            Assert.Contains($"{title + 3}. [tap] 1", phone.Screen);
            // The outgoing total counts the department's documents awaiting publication: admin's has none.
            WaitFor(phone, () => phone.Screen.Contains($"{phone.Find("Đã phát hành") + 1}. [tap] 1\n"));
            Assert.Contains($"{phone.Find("Văn bản đi") + 1}. [tap] Đang xử lý : | 0\n", phone.Screen);

            // The overdue count.
            phone.Do("tap " + (title + 3));
            WaitFor(phone, "[row]");

            Assert.StartsWith("== DanhSachVanBanView", phone.Screen);
            Assert.Single(phone.Screen.Split('\n'), l => l.Contains("[row]"));
            Assert.Contains("[row] Số văn bản: 1123/SNV-TCBC", phone.Screen);

            // The pending-work tile: its count over the tabs, the first one a page of 10 and the rest on scroll.
            phone.Do("back");
            phone.Do("tap " + phone.Find("13 | Văn bản"));
            // The first tab shows only its first page of 10 of the 13 pending rows.
            Assert.Equal(10, Rows());
            phone.Do("tap " + phone.Find("[button] Phối hợp"));
            int others = Rows();
            phone.Do("tap " + phone.Find("[button] Theo dõi"));
            others += Rows();
            phone.Do("tap " + phone.Find("[button] Xử lý"));
            // Scrolling from a row loads the rest of the Xử lý tab, so its full count plus the
            // other two tabs must add up to the tile's 13.
            phone.Do("scroll " + phone.Find("[row]"));
            Assert.Equal(13, Rows() + others);
            // Xử lý, then Theo dõi before Xử lý's rows came: only Theo dõi's row shows.
            CyviRo.Host.Platform.HeadlessPlatform.Ui.Invoke(() =>
            {
                var list = (CyviRo.ViewModels.Dashboard.DanhSachVanBan.DanhSachVanBanViewModel)Prism.Common.PageUtilities.GetCurrentPage(phone.App.MainPage).BindingContext;
                list.ClickModule.Execute("1");
                list.ClickModule.Execute("3");
            });
            phone.Do("wait");
            Assert.Equal(1, Rows());

            // havt's department has one awaiting publication: the total opens it.
            OpenHome(phone, "havt", "Văn bản đi");
            WaitFor(phone, () => phone.Screen.Contains($"{phone.Find("Chờ phát hành") + 1}. [tap] 1\n"));
            int outgoing = phone.Find("Văn bản đi") + 1;
            Assert.Contains($"{outgoing}. [tap] Đang xử lý : | 1\n", phone.Screen);
            // Tapping the outgoing total opens the document list holding the one document that
            // awaits publication.
            phone.Do("tap " + outgoing);
            Assert.StartsWith("== DanhSachVanBanView", phone.Screen);
            Assert.Equal(1, Rows());
        }
    }
}
