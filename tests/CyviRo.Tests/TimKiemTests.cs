/*
 * Exercises the search view, the report menu and the task list. Search tests pick filters, run the
 * search either through check_circle or by typing into element 1, and count result lines with
 * Rows. Task tests add, edit and delete tasks through the form, then check both
 * phone.Server.CongViecTrongDiem and the device calendar. DeviceEvents reads that calendar back by
 * the user ID and renders each event with its repeat rule. AddTask fills the form the same way for
 * every test that needs a task made through the app.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CyviRo.Tests
{
    public class TimKiemTests
    {
        /// <summary>
        /// Any [row] line counts, so case-file rows that have no document-number field are included
        /// as well.
        /// </summary>
        static int Rows(string screen) => screen.Split('\n').Count(l => l.Contains("[row]"));

        [Fact]
        public async Task SearchTabOpensWithTheTypesAndDepartmentsItLoads()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.OpenAs("admin", "/TimKiemView");
            Assert.StartsWith("== TimKiemView", phone.Screen);
            phone.Do("tap 3");
            // pick takes an element and an item index. Index 2 of the type picker and index 4 of
            // the department picker give the names asserted below.
            phone.Do("pick " + phone.Find("Chọn loại văn bản") + " 2");
            phone.Do("pick " + phone.Find("Chọn phòng ban") + " 4");

            Assert.Contains("Chọn loại văn bản: Quyết định", phone.Screen);
            Assert.Contains("Chọn phòng ban: Phòng Tài nguyên và Môi trường", phone.Screen);
        }

        [Fact]
        public async Task PartOfANumberFindsJustThoseDocumentsAndNoMatchShowsTheEmptyView()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/TimKiemView");

            // Typing into element 1 runs the search with no button press. Here one incoming
            // document matches part of its number.
            phone.Do("type 1 KH-UBND");
            Assert.Equal(1, Rows(phone.Screen));
            Assert.Contains("Số văn bản: 45/KH-UBND", phone.Screen);

            // Outgoing documents are searched through the separate symbol field and the
            // check_circle button.
            phone.Do("tap 3");
            phone.Do("tap " + phone.Find("Văn bản đi"));
            phone.Do("type " + phone.Find("Tìm theo số ký hiệu") + " UBND-VP");
            phone.Do("tap " + phone.Find("check_circle"));
            Assert.Equal(1, Rows(phone.Screen));
            Assert.Contains("Số văn bản: 215/UBND-VP", phone.Screen);

            // Text that matches nothing empties the list and shows the no-result view.
            phone.Do("type 1 XYZ");
            Assert.Equal(0, Rows(phone.Screen));
            Assert.Contains("Không có kết quả", phone.Screen);
        }

        [Fact]
        public async Task ANewSearchAfterScrollingStartsAtItsFirstPage()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/TimKiemView");

            phone.Do("tap " + phone.Find("[button] Tìm"));
            // The first page holds 10 results, and scrolling loads the remaining 3.
            Assert.Equal(10, Rows(phone.Screen));
            phone.Do("scroll " + phone.Find("[row]"));
            Assert.Equal(13, Rows(phone.Screen));
            // A new query after scrolling must start from its own first page, so it shows the one
            // match instead of appending to the 13 rows.
            phone.Do("type 1 1123");

            Assert.Equal(1, Rows(phone.Screen));
            Assert.Contains("Số văn bản: 1123/SNV-TCBC", phone.Screen);
        }

        [Fact]
        public async Task AnOutgoingSearchWithoutADepartmentFindsEveryDepartmentsDocuments()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/TimKiemView");

            phone.Do("tap 3");
            phone.Do("tap " + phone.Find("Văn bản đi"));
            // With no department picked, documents from every department are listed, 2 in all.
            phone.Do("tap " + phone.Find("check_circle"));
            Assert.Equal(2, Rows(phone.Screen));
            Assert.Contains("Số văn bản: 215/UBND-VP", phone.Screen);
            Assert.Contains("Trích yếu: Báo cáo kết quả thu ngân sách quý", phone.Screen);

            phone.Do("tap 3");
            // Department index 3 keeps only one of them.
            phone.Do("pick " + phone.Find("Chọn phòng ban") + " 3");
            phone.Do("tap " + phone.Find("check_circle"));
            Assert.Equal(1, Rows(phone.Screen));
            Assert.Contains("Trích yếu: Báo cáo kết quả thu ngân sách quý", phone.Screen);
        }

        [Fact]
        public async Task TheChosenSpecialistNarrowsTheSearch()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/TimKiemView");

            phone.Do("tap 3");
            phone.Do("pick " + phone.Find("Chọn phòng ban") + " 3");
            // With the same department, specialist index 1 narrows the results to 1123/SNV-TCBC.
            phone.Do("pick " + phone.Find("Chọn chuyên viên") + " 1");
            phone.Do("tap " + phone.Find("check_circle"));

            Assert.Equal(1, Rows(phone.Screen));
            Assert.Contains("Số văn bản: 1123/SNV-TCBC", phone.Screen);
        }

        [Fact]
        public async Task TheRangePickedOnTheCalendarNarrowsTheSearch()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/TimKiemView");

            phone.Do("tap 3");
            // The date field opens a separate calendar page.
            phone.Do("tap " + phone.Find("Từ ngày"));
            Assert.StartsWith("== CalendarMutiDateView", phone.Screen);
            // Dates are relative to today: the range starts 4 days ago and ends 2 days ago.
            phone.Do("pick 4 " + DateTime.Today.AddDays(-4).ToString("yyyy-MM-dd"));
            phone.Do("pick 5 " + DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"));
            phone.Do("tap " + phone.Find("Chọn"));
            // Chọn returns to the search form, which shows the start date as dd/MM/yyyy.
            Assert.Contains(DateTime.Today.AddDays(-4).ToString("dd/MM/yyyy"), phone.Screen);
            phone.Do("tap " + phone.Find("check_circle"));

            // Only 45/KH-UBND falls inside the range.
            Assert.Contains("Số văn bản: 45/KH-UBND", phone.Screen);
            Assert.DoesNotContain("1123/SNV-TCBC", phone.Screen);
        }

        [Fact]
        public async Task CaseFilesAreFoundByTheirReceiptNumber()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/TimKiemView");

            phone.Do("tap 3");
            // The switch turns the search to case files. An empty query is then refused with a
            // message.
            phone.Do("tap " + phone.Find("[switch]"));
            phone.Do("tap " + phone.Find("check_circle"));
            Assert.Contains("Bạn chưa nhập nội dung tìm kiếm.", phone.Screen);

            phone.Do("tap 3");
            // Part of the receipt number is enough: 241203 finds the one receipt whose number
            // contains it.
            phone.Do("type " + phone.Find("số biên nhận") + " 241203");
            phone.Do("tap " + phone.Find("check_circle"));

            Assert.Equal(1, Rows(phone.Screen));
            Assert.Contains("Số biên nhận: 000.00.01.H49-241203-0035 | Người nộp: Lê Thị Mai", phone.Screen);
        }

        [Fact]
        public async Task AReportGroupExpandsAndAReportOpensOnTheAddressTheServerGave()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "NavigationPage/ThongKeBaoCaoHomeView");
            // Report groups start out collapsed.
            Assert.DoesNotContain("Văn bản đi theo đơn vị", phone.Screen);

            phone.Do("tap " + phone.Find("Thống kê văn bản"));
            Assert.Contains("Văn bản đi theo đơn vị", phone.Screen);
            // Expanding one group does not show another group's items.
            Assert.DoesNotContain("Tình hình thực hiện chỉ đạo", phone.Screen);
            phone.Do("tap " + phone.Find("Văn bản đi theo đơn vị"));

            Assert.StartsWith("== WebView_ThongKeView \"Văn bản đi theo đơn vị\"", phone.Screen);
            // The web view shows the urlIframe that the server holds for the VBDI function.
            Assert.Contains("[web] " + phone.Server.ChucNang.Single(c => c.maChucNang == "VBDI").urlIframe, phone.Screen);
            phone.Do("back");
            // After going back, tapping the group again collapses it, so its expanded state
            // survived the trip.
            phone.Do("tap " + phone.Find("Thống kê văn bản"));
            Assert.DoesNotContain("Văn bản đi theo đơn vị", phone.Screen);
        }

        /// <summary>The events of the user's device calendar, with their repeat rules.</summary>
        static string[] DeviceEvents(int userID)
        {
            var calendars = Plugin.Calendars.CrossCalendars.Current;
            // The calendar is looked up by name: Dashboard_Q11_ followed by the user ID. If there
            // is no such calendar, the method returns an empty array.
            var calendar = calendars.GetCalendarsAsync().Result.FirstOrDefault(c => c.Name == "Dashboard_Q11_" + userID);
            if (calendar == null)
                return new string[0];
            var rules = Xamarin.Forms.DependencyService.Get<CyviRo.Interfaces.ICalendar>();
            // Events from one year back to one year ahead are read with blocking .Result calls.
            // Each becomes Location, name and the rule from ICalendar.GetRecurring. A daily task
            // therefore reads as its ID, its title, then Daily;UNTIL= and the end date as
            // yyyyMMdd.
            return calendars.GetEventsAsync(calendar, DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1)).Result
                .Select(e => e.Location + " " + e.Name + " " + rules.GetRecurring(e)).ToArray();
        }

        [Fact]
        public async Task TheTaskListShowsTheUsersTasks()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.OpenAs("admin", "NavigationPage/CongViecTrongDiemView");

            // The admin's list holds 3 tasks.
            Assert.Equal(3, Rows(phone.Screen));
            Assert.Contains("Tiêu đề: Nộp báo cáo tinh", phone.Screen);
            Assert.Contains("Tiêu đề: Chuẩn bị họp giao", phone.Screen);
        }

        /// <summary>Adds a task through the form: the title, an end six days on, repeated daily.</summary>
        static void AddTask(AppDriver phone, string title)
        {
            // The toolbar button opens an empty task form.
            phone.Do("tap " + phone.Find("[toolbar]"));
            phone.Do("type " + phone.Find("Nhập tiêu đề") + " " + title);
            // Element 9 receives the end date, six days after today. Repeat index 1 gives the
            // daily rule that the tests check.
            phone.Do("pick 9 " + DateTime.Today.AddDays(6).ToString("yyyy-MM-dd"));
            phone.Do("pick " + phone.Find("Chọn nhắc lại") + " 1");
            phone.Do("tap " + phone.Find("[button] Thêm"));
        }

        [Fact]
        public async Task AnAddedTaskIsOnTheServerAndInTheDeviceCalendarWithItsRepeat()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "NavigationPage/CongViecTrongDiemView");

            phone.Do("tap " + phone.Find("[toolbar]"));
            phone.Do("tap " + phone.Find("[button] Thêm"));
            // Adding with no title is refused with a message. ok closes the message and back
            // leaves the form before the real add.
            Assert.Contains("Chưa nhập tiêu đề nhắc việc", phone.Screen);
            phone.Do("ok");
            phone.Do("back");
            AddTask(phone, "Viết báo cáo quý");

            Assert.StartsWith("== CongViecTrongDiemView", phone.Screen);
            Assert.Contains("Tiêu đề: Viết báo cáo quý", phone.Screen);
            var task = phone.Server.CongViecTrongDiem.Single(c => c.TieuDe == "Viết báo cáo quý");
            // The task belongs to user 1, the same ID whose calendar DeviceEvents reads.
            Assert.Equal(1, task.UserID);
            Assert.Equal(DateTime.Today.AddDays(6), task.NgayKetThuc.Date);
            // There must be exactly one device event. Its location holds the server ID, and its
            // repeat ends on the chosen end date.
            Assert.Equal(new[] { task.ID + " Viết báo cáo quý Daily;UNTIL=" + DateTime.Today.AddDays(6).ToString("yyyyMMdd") }, DeviceEvents(1));
        }

        [Fact]
        public async Task EditingATaskChangesBothAndDeletingItRemovesBoth()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "NavigationPage/CongViecTrongDiemView");
            AddTask(phone, "Việc A");
            // The server object is captured once, and later asserts read it after the edit and the
            // delete. The server is therefore expected to update that same object.
            var task = phone.Server.CongViecTrongDiem.Single(c => c.TieuDe == "Việc A");

            // The element two after the title line opens the editor. The element one after it
            // deletes the task.
            phone.Do("tap " + (phone.Find("Tiêu đề: Việc A") + 2));
            // The editor opens showing the task's saved repeat.
            Assert.Contains("[picker] Chọn nhắc lại: Hàng ngày", phone.Screen);
            phone.Do("type " + phone.Find("Nhập tiêu đề") + " Việc A sửa");
            // Repeat index 2 makes the rule Monthly. The device event then carries the new title
            // and rule but keeps the same end date.
            phone.Do("pick " + phone.Find("Chọn nhắc lại") + " 2");
            phone.Do("tap " + phone.Find("[button] Đồng ý"));

            Assert.Contains("Tiêu đề: Việc A sửa", phone.Screen);
            Assert.Equal("Việc A sửa", task.TieuDe);
            Assert.Equal(new[] { task.ID + " Việc A sửa Monthly;UNTIL=" + DateTime.Today.AddDays(6).ToString("yyyyMMdd") }, DeviceEvents(1));

            phone.Do("tap " + (phone.Find("Tiêu đề: Việc A sửa") + 1));
            // Answering no to the delete question keeps the task.
            phone.Do("no");
            Assert.Contains("Tiêu đề: Việc A sửa", phone.Screen);
            phone.Do("tap " + (phone.Find("Tiêu đề: Việc A sửa") + 1));
            phone.Do("yes");

            Assert.Contains("Xóa thành công.", phone.Screen);
            Assert.DoesNotContain("Việc A sửa", phone.Screen);
            // Deleting only flags the server task as deleted, and it removes the device event.
            Assert.True(task.IsDeleted);
            Assert.Empty(DeviceEvents(1));
        }

        [Fact]
        public async Task EditingATaskKeepsItsAlertLeadTime()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "NavigationPage/CongViecTrongDiemView");
            phone.Do("tap " + phone.Find("[toolbar]"));
            phone.Do("type " + phone.Find("Nhập tiêu đề") + " Việc B");
            // Alert lead-time index 4 is shown as 15 minutes before.
            phone.Do("pick " + phone.Find("Chọn thời gian") + " 4");
            phone.Do("tap " + phone.Find("[button] Thêm"));

            phone.Do("tap " + (phone.Find("Tiêu đề: Việc B") + 2));
            Assert.Contains("[picker] Chọn thời gian: Trước 15 phút", phone.Screen);
            phone.Do("type " + phone.Find("Nhập tiêu đề") + " Việc B sửa");
            // Only the title changes in this edit, yet the saved event must still carry one
            // 15-minute reminder.
            phone.Do("tap " + phone.Find("[button] Đồng ý"));

            Assert.Contains("Tiêu đề: Việc B sửa", phone.Screen);
            // User 1's calendar is read directly. Between today and 30 days ahead there must be
            // exactly one event.
            var calendar = (await Plugin.Calendars.CrossCalendars.Current.GetCalendarsAsync()).Single(c => c.Name == "Dashboard_Q11_1");
            var saved = (await Plugin.Calendars.CrossCalendars.Current.GetEventsAsync(calendar, DateTime.Today, DateTime.Today.AddDays(30))).Single();
            Assert.Equal(TimeSpan.FromMinutes(15), Assert.Single(saved.Reminders).TimeBefore);
        }

        [Fact]
        public async Task DeletingATaskThatIsNotInTheDeviceCalendar()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "NavigationPage/CongViecTrongDiemView");

            // This seeded task has no event in the device calendar. Deleting it must still report
            // success and flag task 2 on the server.
            phone.Do("tap " + (phone.Find("Tiêu đề: Chuẩn bị họp giao") + 1));
            phone.Do("yes");

            Assert.Contains("Xóa thành công.", phone.Screen);
            Assert.DoesNotContain("Chuẩn bị họp giao", phone.Screen);
            Assert.True(phone.Server.CongViecTrongDiem.Single(c => c.ID == 2).IsDeleted);
        }
    }
}
