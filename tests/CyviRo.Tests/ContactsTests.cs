using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CyviRo.Host.Platform;
using Xunit;

namespace CyviRo.Tests
{
    /// <summary>
    /// Each test starts its own app and server through AppDriver and disposes them with await
    /// using, so data changed on the server in one test never reaches another.
    /// </summary>
    public class ContactsTests
    {
        /// <summary>Signed in as admin (unit 1), home open on the contacts tab.</summary>
        static async Task<AppDriver> OpenContactsAsync()
        {
            var phone = await AppDriver.StartAsync();
            phone.OpenAs("admin", "/MasterDetailPage_MainView/NavigationPage/MainTabbedPageView");
            // Find returns the number of the element that holds the text, and Do takes a command
            // followed by that number.
            phone.Do("tap " + phone.Find("[tab] Danh bạ"));
            return phone;
        }

        [Fact]
        public async Task ContactsListGroupedByInitialSearchedAndRefreshed()
        {
            await using var phone = await OpenContactsAsync();

            Assert.StartsWith("== DanhBaView", phone.Screen);
            // \s+ lets the group header and its first row sit on separate lines. \d+ keeps the
            // test from depending on element numbering.
            Assert.Matches(@"-- H --\s+\d+\. \[row\] Hoàng Minh Đức", phone.Screen);
            Assert.Matches(@"-- N --\s+\d+\. \[row\] Nguyễn Văn An", phone.Screen);
            Assert.Contains("Chánh Văn phòng - Văn phòng HĐND và UBND", phone.Screen);

            // "thi" matches "Thị" but not "Thu". The assertions below therefore expect the search
            // to ignore case and diacritics.
            phone.Do("type " + phone.Find("Tìm kiếm thành viên") + " thi");
            Assert.Contains("Phạm Thị Dung", phone.Screen);
            Assert.Contains("Trần Thị Bình", phone.Screen);
            Assert.DoesNotContain("Vũ Thu Hà", phone.Screen);

            phone.Do("type " + phone.Find("Tìm kiếm thành viên") + " xyz");
            Assert.Contains("Không có kết quả", phone.Screen);

            // The server's data is changed under its lock. The app only sees the new user after
            // the refresh below, which also brings back the rows the last search hid.
            lock (phone.Server)
                phone.Server.Users.Add(new ApiServer.User { UserID = 7, UserName = "khanhnd", HoTen = "Ngô Đình Khánh", DonViID = 1, PhongBanID = 2, ChucVuID = 4 });
            phone.Do("tap " + phone.Find("ic_refresh_white"));
            Assert.Contains("Ngô Đình Khánh", phone.Screen);
            Assert.Contains("Vũ Thu Hà", phone.Screen);
        }

        [Fact]
        public async Task FilterByUnitThenPosition()
        {
            await using var phone = await OpenContactsAsync();

            phone.Do("tap " + phone.Find("[button] \uE6A2"));
            Assert.StartsWith("== Chat_SearchDonVi_ChucVuView", phone.Screen);
            phone.Do("tap " + phone.Find("Phòng Tài chính - Kế hoạch | 2 thành viên"));
            phone.Do("tap " + phone.Find("Đồng ý"));
            Assert.StartsWith("== DanhBaView", phone.Screen);
            Assert.Contains("Phạm Thị Dung", phone.Screen);
            Assert.Contains("Vũ Thu Hà", phone.Screen);
            Assert.DoesNotContain("Nguyễn Văn An", phone.Screen);

            // A position nobody of that department holds leaves no one.
            phone.Do("tap " + phone.Find("[button] \uE6A2"));
            phone.Do("tap " + phone.Find("Chức vụ"));
            phone.Do("tap " + phone.Find("Chủ tịch | 1 thành viên"));
            phone.Do("tap " + phone.Find("Đồng ý"));
            Assert.Contains("Không có kết quả", phone.Screen);
            Assert.DoesNotContain("Phạm Thị Dung", phone.Screen);
        }

        [Fact]
        public async Task CallTextAndMailAContact()
        {
            await using var phone = await OpenContactsAsync();
            lock (phone.Server)
                phone.Server.Users.Find(u => u.UserName == "havt").SoDT = "+84 917 890 123";
            phone.Do("tap " + phone.Find("ic_refresh_white"));
            var opened = new List<string>();
            // The handler is kept in a variable so the same delegate can be removed in finally.
            // UriOpened is static, so a handler left attached would keep recording in later tests.
            Action<Uri> record = uri => opened.Add(uri.OriginalString);
            HeadlessPlatform.UriOpened += record;
            try
            {
                phone.Do("tap " + phone.Find("[tap] Hoàng Minh Đức"));
                phone.Do("tap " + phone.Find("ic_phone_primary"));
                phone.Do("tap " + phone.Find("ic_sms_primary"));
                phone.Do("tap " + phone.Find("ic_mail_primary"));
                // One URI per action, in tap order. The numbers and the address come from the
                // server's user data.
                Assert.Equal(new[] { "tel:0916789012", "sms:0916789012", "mailto:duc.hm@hoabinh.gov.vn" }, opened);

                // Opening another row closes the first; its number is no SMS number.
                phone.Do("tap " + phone.Find("[tap] Vũ Thu Hà"));
                // Splitting on the icon name gives 2 pieces only when it appears exactly once.
                // That means only the newly opened row shows its actions.
                Assert.Equal(2, phone.Screen.Split("ic_sms_primary").Length);
                phone.Do("tap " + phone.Find("ic_sms_primary"));
                Assert.Contains("[toast] Số điện thoại không đúng", phone.Screen);
                // The rejected number opened nothing, so only the three URIs from the first row
                // are recorded.
                Assert.Equal(3, opened.Count);
            }
            finally
            {
                HeadlessPlatform.UriOpened -= record;
            }
        }

        [Fact]
        public async Task ChatFromAContactOpensThePrivateConversation()
        {
            await using var phone = await OpenContactsAsync();
            // Not with oneself.
            phone.Do("tap " + phone.Find("[tap] Nguyễn Văn An"));
            // Nguyễn Văn An is the signed-in admin, so tapping chat on that row leaves the
            // contacts view in place.
            phone.Do("tap " + phone.Find("ic_TraoDoi_primary"));
            Assert.StartsWith("== DanhBaView", phone.Screen);

            phone.Do("tap " + phone.Find("[tap] Trần Thị Bình"));
            phone.Do("tap " + phone.Find("ic_TraoDoi_primary"));
            Assert.StartsWith("== ChatingPrivatedView", phone.Screen);
            Assert.Contains("Trần Thị Bình", phone.Screen);
        }
    }
}
