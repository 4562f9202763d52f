/*
 * Drives the incoming-document screens through AppDriver. The driver renders each page as text in
 * phone.Screen and takes command strings through Do, such as "tap N", "type N text", "hold N",
 * "scroll N", "yes" and "no". Each test opens a list with OpenIncoming, locates a control inside a
 * given row with InRow, acts on it, and then checks both the rendered screen and the server's
 * QuaTrinh and ButPhe records. Every test starts its own driver with await using, so the driver is
 * disposed when the test ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Clipboard;
using Xunit;

namespace CyviRo.Tests
{
    public class DocumentTests
    {
        /// <summary>The incoming-documents tile (goVanBanDenList) of a "SO" user, by deadline state.</summary>
        static string OpenIncoming(AppDriver phone, string user, string trangThai, bool tong = true)
            => phone.OpenAs(user, "/DanhSachVanBanView", "PhongBanID", tong ? "0" : phone.Server.Users.First(u => u.UserName == user).PhongBanID.ToString(),
                "nguoiXuLyID", "0", "trangThai", trangThai, "LoaiVanBan", "VanBanDen", "isCheckClickTong", tong);

        /// <summary>The number of the first element that contains text below the row that contains row.</summary>
        static int InRow(AppDriver phone, string row, string text)
        {
            // Only lines after the first one holding both "[row]" and the row text are kept. The
            // header line itself is skipped, so a matching label inside it is not picked.
            var lines = phone.Screen.Split('\n').SkipWhile(l => !(l.Contains("[row]") && l.Contains(row))).Skip(1);
            // The first later line that contains text is taken, even if it lies past the end of
            // that row. First throws when no line matches.
            var line = lines.First(l => l.Contains(text));
            // Screen lines begin with an element number and a dot. For example, "  12.
            // description" trims to "12. description" and gives 12, which is the number Do expects
            // after "tap".
            return int.Parse(line.TrimStart().Split('.')[0]);
        }

        /// <summary>
        /// Counts list rows by their document-number field, so other [row] lines on the screen are
        /// not counted.
        /// </summary>
        static int Rows(string screen) => screen.Split('\n').Count(l => l.Contains("[row] Số văn bản"));

        [Fact]
        public async Task ListShowsRowsByStatusAndPagesOn()
        {
            await using var phone = await AppDriver.StartAsync();

            OpenIncoming(phone, "admin", "CH");
            Assert.StartsWith("== DanhSachVanBanView", phone.Screen);
            // The first page for this status holds 10 rows and leaves out 1123/SNV-TCBC, which the
            // QH status lists.
            Assert.Equal(10, Rows(phone.Screen));
            Assert.DoesNotContain("1123/SNV-TCBC", phone.Screen);

            // Scrolling a row loads the next page. One more row arrives, so 10 becomes 11.
            phone.Do("scroll " + phone.Find("[row]"));
            Assert.Equal(11, Rows(phone.Screen));

            // Reopening with another status replaces the list instead of adding to it: 11 rows
            // become 1.
            OpenIncoming(phone, "admin", "QH");
            Assert.Equal(1, Rows(phone.Screen));
            Assert.Contains("Số văn bản: 1123/SNV-TCBC", phone.Screen);
        }

        [Fact]
        public async Task RowOpensDetailWithHistory()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenIncoming(phone, "admin", "QH");

            // The element labelled description inside the row opens the document's detail page.
            phone.Do("tap " + InRow(phone, "1123/SNV-TCBC", "description"));
            Assert.StartsWith("== ChiTietVanBanView", phone.Screen);
            Assert.Contains("Nơi phát hành: Sở Nội vụ", phone.Screen);
            Assert.Contains("CV_1123_TinhGianBienChe.pdf", phone.Screen);

            // History entries appear only after switching to this tab.
            phone.Do("tap " + phone.Find("Quá trình"));
            Assert.Contains("Người xử lý: Nguyễn Văn An - Xử lý", phone.Screen);
            Assert.Contains("Người xử lý: Phạm Thị Dung - Phối hợp", phone.Screen);
        }

        [Fact]
        public async Task AttachmentDownloadsAndTheHostOpensIt()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenIncoming(phone, "admin", "QH");

            // Tapping the file name in the list downloads the file and hands it to the host to
            // open.
            phone.Do("tap " + phone.Find("CV_1123_TinhGianBienChe.pdf"));

            Assert.Contains("[opens file]", phone.Screen);
            // The download is stored under local application data with a QLVB_2_ prefix before the
            // file name. Its content must begin with the PDF header %PDF.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "CyviRo", "Pictures", "filedataGarmeto", "QLVB_2_CV_1123_TinhGianBienChe.pdf");
            Assert.StartsWith("%PDF", File.ReadAllText(path));
        }

        [Fact]
        public async Task NoteIsSavedAndShowsInTheHistory()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenIncoming(phone, "admin", "QH");

            // The row's edit control opens the note form.
            phone.Do("tap " + InRow(phone, "1123/SNV-TCBC", "edit"));
            phone.Do("type " + phone.Find("Nhập nội dung") + " Đã tổng hợp số liệu");
            phone.Do("tap " + phone.Find("Lưu"));
            Assert.StartsWith("== DanhSachVanBanView", phone.Screen);
            // The typed note is written to processing step 2 on the server.
            Assert.Equal("Đã tổng hợp số liệu", phone.Server.QuaTrinh.Single(q => q.QuaTrinhID == 2).NoiDungXuLy);

            phone.Do("tap " + InRow(phone, "1123/SNV-TCBC", "description"));
            phone.Do("tap " + phone.Find("Quá trình"));
            // Only the start of the note text is checked on the history tab.
            Assert.Contains("Nội dung xử lý: Đã tổng hợp số", phone.Screen);
        }

        [Fact]
        public async Task NoteWithoutAnOpenStepIsNotSaved()
        {
            await using var phone = await AppDriver.StartAsync();
            // Step 1 is marked as the final step before the app opens, so the list it loads
            // already reflects the change.
            phone.Server.QuaTrinh.Single(q => q.QuaTrinhID == 1).XuLyCuoi = true;
            // The pending-work tile opens the directive documents with their tabs.
            phone.OpenAs("admin", "/DanhSachVanBanView");
            phone.Do("tap " + phone.Find("Đã xử lý"));

            phone.Do("tap " + InRow(phone, "45/KH-UBND", "edit"));
            phone.Do("type " + phone.Find("Nhập nội dung") + " Bổ sung");
            phone.Do("tap " + phone.Find("Lưu"));

            // A failed save keeps the form open and reports the failure with a toast instead of
            // returning to the list.
            Assert.StartsWith("== nhapNoiDungXuLyView", phone.Screen);
            Assert.Contains("[toast] Lưu không thành công", phone.Screen);
        }

        [Fact]
        public async Task FinishingMovesTheDocumentOutOfThePendingList()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenIncoming(phone, "admin", "CH");

            // The done control opens the finishing form.
            phone.Do("tap " + InRow(phone, "45/KH-UBND", "done"));
            Assert.StartsWith("== XuLyVanBanView", phone.Screen);
            phone.Do("type " + phone.Find("Nhập nội dung") + " Đã ban hành kế hoạch");
            phone.Do("tap " + phone.Find("Lưu"));

            // Saving sets XuLyCuoi on step 1, and the reopened list no longer shows 45/KH-UBND.
            Assert.True(phone.Server.QuaTrinh.Single(q => q.QuaTrinhID == 1).XuLyCuoi);
            OpenIncoming(phone, "admin", "CH");
            Assert.DoesNotContain("45/KH-UBND", phone.Screen);
        }

        [Fact]
        public async Task ForwardingWithoutSignatureAsksFirst()
        {
            await using var phone = await AppDriver.StartAsync();
            // The step count taken before the attempt lets the end of the test show that nothing
            // was added.
            int steps = phone.Server.QuaTrinh.Count;
            OpenIncoming(phone, "admin", "QH");
            phone.Do("tap " + InRow(phone, "1123/SNV-TCBC", "send"));
            Assert.StartsWith("== ButPheVanBanView \"Chuyển văn bản\"", phone.Screen);
            // The opinion field starts out already filled in.
            Assert.Contains("Nhập ý kiến xử lý: Đề nghị Văn phòng tổng hợp", phone.Screen);

            phone.Do("tap " + phone.Find("Chuyển"));
            // Forwarding first asks for confirmation. Answering no keeps the form open and creates
            // no step.
            Assert.Contains("[ask] Văn bản chưa được ký, có muốn tiếp tục?", phone.Screen);
            phone.Do("no");

            Assert.StartsWith("== ButPheVanBanView", phone.Screen);
            Assert.Equal(steps, phone.Server.QuaTrinh.Count);
        }

        [Fact]
        public async Task ForwardingToTwoPickedUsersGivesThemTheDocument()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenIncoming(phone, "admin", "QH");
            phone.Do("tap " + InRow(phone, "1123/SNV-TCBC", "send"));
            phone.Do("type " + phone.Find("Nhập nội dung") + " Giao phòng Tài chính tham mưu");
            phone.Do("type " + phone.Find("Nhập số ngày") + " 3");

            // Recipients are chosen on a separate user list. Lưu returns to the form with their
            // names joined, each followed by a comma.
            phone.Do("tap " + phone.Find("Tham mưu/Xử lý"));
            Assert.StartsWith("== DanhSachNguoiDungView", phone.Screen);
            phone.Do("tap " + phone.Find("Người dùng"));
            phone.Do("tap " + phone.Find("[tap] Hoàng Minh Đức"));
            phone.Do("tap " + phone.Find("[tap] Vũ Thu Hà"));
            phone.Do("tap " + phone.Find("Lưu"));
            Assert.Contains("Tham mưu: Hoàng Minh Đức, Vũ Thu Hà,", phone.Screen);

            phone.Do("tap " + phone.Find("Chuyển"));
            // yes confirms the prompt that Chuyển raises.
            phone.Do("yes");

            Assert.StartsWith("== DanhSachVanBanView", phone.Screen);
            // New steps are told apart from the seeded ones by their parent, step 2, and by a
            // forwarding date of today.
            var made = phone.Server.QuaTrinh.Where(q => q.ParentID == 2 && q.NgayChuyen.Date == DateTime.Today).ToList();
            // There is one new step per picked user: user IDs 5 and 6, each with LoaiXuLy "1". The
            // typed note becomes the newest ButPhe entry.
            Assert.Equal(new[] { 5, 6 }, made.Select(q => q.NguoiXuLyID).OrderBy(x => x));
            Assert.All(made, q => Assert.Equal("1", q.LoaiXuLy));
            Assert.Equal("Giao phòng Tài chính tham mưu", phone.Server.ButPhe.Last().NoiDung);

            // Opening as another user with tong false scopes the list to that user's department.
            OpenIncoming(phone, "havt", "Tong", tong: false);
            Assert.Contains("Số văn bản: 1123/SNV-TCBC", phone.Screen);
        }

        [Fact]
        public async Task LongPressCopiesTheField()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenIncoming(phone, "admin", "QH");

            // Holding the field shows a menu, and its Sao chép entry copies the value.
            phone.Do("hold " + phone.Find("[hold] Số văn bản: 1123/SNV-TCBC"));
            phone.Do("tap " + phone.Find("Sao chép"));

            Assert.Contains("[toast] Đã sao chép", phone.Screen);
            // Only the value is copied, not the "Số văn bản:" label in front of it.
            Assert.Equal("1123/SNV-TCBC", CrossClipboard.Current.GetText());
        }

        [Fact]
        public async Task LongPressOnTheDetailCopiesItsNumber()
        {
            await using var phone = await AppDriver.StartAsync();
            OpenIncoming(phone, "admin", "QH");
            phone.Do("tap " + InRow(phone, "1123/SNV-TCBC", "description"));

            // The detail page offers the same copy menu on its number field.
            phone.Do("hold " + phone.Find("[hold] Số văn bản: 1123/SNV-TCBC"));
            phone.Do("tap " + phone.Find("Sao chép"));

            Assert.Equal("1123/SNV-TCBC", CrossClipboard.Current.GetText());
        }
    }
}
