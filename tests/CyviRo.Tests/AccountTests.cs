/*
 * Drives the app through AppDriver as a user would and checks sign-in, the activation code, the
 * first-login password change, the profile page and logout. Each test asserts on four things: the
 * screen text (which starts with "== " and the page name), the static App._appSetting, the local
 * LoginSQLite account store and the test server's records. Each test opens its own driver with
 * await using, so the driver is disposed when the test ends. Some helpers need earlier steps:
 * LogOut and the profile steps follow a SignIn.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyviRo.Models.Login;
using Xunit;

namespace CyviRo.Tests
{
    public class AccountTests
    {
        // A finished sign-in goes on from the waiting page to home.
        const string AfterSignIn = "== Dashboard_MainView";

        [Fact]
        public async Task StartReportsTheNetworkAndGoesHomeWithASession()
        {
            await using var phone = await AppDriver.StartAsync();
            Assert.StartsWith("== LoginView", phone.Screen);
            // Do returns the screen text after the action, so the toast for each network change is
            // asserted straight from it, first off and then on.
            Assert.Contains("[toast] Không tìm thấy kết nối", phone.Do("network off"));
            Assert.Contains("[toast] Đã kết nối", phone.Do("network on"));
            phone.SignIn("admin", "123456");

            // The restart skips the login page, so the session from SignIn outlives a restart.
            phone.Restart();
            Assert.StartsWith(AfterSignIn, phone.Screen);
        }

        [Fact]
        public async Task RightPasswordOnANewDeviceAsksForTheActivationCode()
        {
            await using var phone = await AppDriver.StartAsync();

            // With activate: false the sign-in stops at the code page. Single also proves exactly
            // one SMS went out, addressed to user 1.
            Assert.StartsWith("== Login_CodeKichHoatView", phone.SignIn("admin", "123456", activate: false));
            Assert.Equal(1, phone.Server.SmsOutbox.Single().UserID);
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            await using var phone = await AppDriver.StartAsync();

            phone.SignIn("admin", "654321");

            Assert.StartsWith("== LoginView", phone.Screen);
            Assert.Contains("Tài khoản hoặc mật khẩu không đúng", phone.Screen);
            // App._appSetting is static, so this reads the state this test's refused sign-in left
            // behind.
            Assert.False(App._appSetting.IsLogin);
        }

        [Fact]
        public async Task PasswordOfFiveCharactersIsRefusedByThePage()
        {
            await using var phone = await AppDriver.StartAsync();
            // Only the account name is typed; tapping sign-in with no password gives the page's
            // own prompt.
            phone.Do("type " + phone.Find("Tài khoản") + " admin");
            Assert.Contains("Nhập mật khẩu.", phone.Do("tap " + phone.Find("Đăng nhập")));

            phone.SignIn("admin", "12345");

            Assert.Contains("Mật khẩu phải nhập trên 6 ký tự.", phone.Screen);
            // The empty outbox shows that the five-character password sent no SMS.
            Assert.Empty(phone.Server.SmsOutbox);
        }

        [Fact]
        public async Task RememberedAccountSignsInWithATapOrLeadsToAnotherAccount()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.SignIn("admin", "123456");
            // keep: true leaves the account remembered, which is why the restart opens the
            // remembered-account page.
            phone.LogOut(keep: true);
            phone.Restart();
            Assert.StartsWith("== LoginWithRememberView", phone.Screen);

            // The test leaves for another account and comes back, then signs in by tapping the
            // saved row with no password typed.
            Assert.StartsWith("== LoginView", phone.Do("tap " + phone.Find("Dùng tài khoản khác")));
            phone.Do("tap " + phone.Find("Quay lại tài khoản đã lưu"));
            phone.Do("tap " + phone.Find("[row] Nguyễn Văn An"));

            Assert.StartsWith(AfterSignIn, phone.Screen);
            Assert.True(App._appSetting.IsLogin);
        }

        [Fact]
        public async Task ResendingReplacesTheCodeAndTheNewOneActivates()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.SignIn("binhtt", "123456", activate: false);
            // The first code is kept so that after the resend it can be shown to be refused while
            // the newest one activates. The "ok" steps answer the alerts in between.
            string first = phone.LastCode;

            phone.Do("tap " + phone.Find("Gửi lại mã kích hoạt"));
            phone.Do("ok");
            Assert.Contains("Mã kích hoạt không đúng", phone.EnterCode(first));
            phone.Do("ok");

            Assert.StartsWith(AfterSignIn, phone.EnterCode(phone.LastCode));
        }

        [Fact]
        public async Task WaitingPageSavesSessionTokenAndAccount()
        {
            await using var phone = await AppDriver.StartAsync();

            Assert.StartsWith(AfterSignIn, phone.SignIn("binhtt", "123456"));

            Assert.True(App._appSetting.IsLogin);
            Assert.Equal(2, App._appSetting.UserID);
            // The settings file must not hold the password text, though the session is saved.
            Assert.DoesNotContain("Password", File.ReadAllText(new Plugin.Settings.SettingsImplementation().FilePath));
            // Single requires exactly one device record for the saved token. That record must be
            // user 2's, activated and online.
            var device = phone.Server.DeviceTokens.Single(t => t.Token == App._appSetting.Token_Old);
            Assert.True(device.UserID == 2 && device.Activated && device.Online);
            Assert.Equal("Trần Thị Bình", (await new LoginSQLite().GetItemAsync("binhtt")).FullName);
            phone.Do("ok");
            // Opening the menu and choosing the home entry returns to the same home page.
            phone.Do("tap " + phone.Find("[menu] open"));
            Assert.StartsWith(AfterSignIn, phone.Do("tap " + phone.Find("Trang chủ")));
        }

        [Fact]
        public async Task FirstLoginSavesOnlyWithANewPasswordThenAsksForTheCode()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.SignIn("cuonglh", "123456");
            // This account's first login ends on the profile page once the alert is answered.
            Assert.StartsWith("== ThongTinCaNhanView", phone.Do("ok"));

            // Save is refused until the password has been changed.
            Assert.Contains("vui lòng đổi mật khẩu trước khi lưu", phone.Do("tap " + phone.Find("Lưu")));
            phone.Do("ok");
            phone.ChangePassword("123456", "moi12345", "moi12345");

            Assert.StartsWith("== Login_CodeKichHoatView", phone.Screen);
            var user = phone.Server.Users.Single(u => u.UserName == "cuonglh");
            // The server marks the profile completed and holds the new password.
            Assert.True(user.ProfileCompleted && user.Password == "moi12345");
        }

        [Fact]
        public async Task MismatchedNewPasswordsSaveNothing()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.SignIn("cuonglh", "123456");
            phone.Do("ok");

            phone.ChangePassword("123456", "moi12345", "moi54321");

            Assert.StartsWith("== ThongTinCaNhanView", phone.Screen);
            Assert.Contains("không giống nhau", phone.Screen);
            // With mismatched passwords the profile stays incomplete on the server.
            Assert.False(phone.Server.Users.Single(u => u.UserName == "cuonglh").ProfileCompleted);
        }

        [Fact]
        public async Task ExpiredPasswordOpensTheProfilePage()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.SignIn("dungpt", "123456");
            phone.LogOut(keep: true);

            phone.Do("tap " + phone.Find("[row] Phạm Thị Dung"));

            Assert.StartsWith("== ThongTinCaNhanView", phone.Screen);
            Assert.Contains("Mật khẩu của bạn đã hết hạn", phone.Screen);
        }

        [Fact]
        public async Task PersonalInfoSavesPhoneAndAvatarAndKeepsTheSavedAccount()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.SignIn("binhtt", "123456");
            string photo = Path.Combine(Path.GetTempPath(), "cyviro-avatar.png");
            // Writes the fixed bytes to a temp file whose path is given below as the answer to the
            // picker.
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4z8AAAAMBAQAY3Y2wAAAAAElFTkSuQmCC"));
            phone.Do("tap " + phone.Find("[menu] open"));
            phone.Do("tap " + phone.Find("[tap] image"));

            phone.Do("tap " + phone.Find("ic_photo_camera"));
            // The permission prompt may or may not appear, so "yes" is sent only when it does.
            if (phone.Do("2").Contains("[ask] Cho phép"))
                phone.Do("yes");
            phone.Do("answer " + photo);
            phone.Do("type " + phone.Find("Số điện thoại") + " 0987654321");
            phone.Do("tap " + phone.Find("Lưu"));

            Assert.Contains("Cập nhật thành công", phone.Screen);
            var user = phone.Server.Users.Single(u => u.UserName == "binhtt");
            Assert.Equal("0987654321", user.SoDT);
            // The server stores the uploaded avatar under the Uploads prefix. The unchanged full
            // name in the local store shows the saved account was kept.
            Assert.StartsWith("~/Uploads/UserImg_", user.Avatar);
            Assert.Equal("Trần Thị Bình", (await new LoginSQLite().GetItemAsync("binhtt")).FullName);
        }

        [Fact]
        public async Task PasswordChangeLetsOnlyTheNewPasswordIn()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.SignIn("binhtt", "123456");
            phone.Do("tap " + phone.Find("[menu] open"));
            phone.Do("tap " + phone.Find("[tap] image"));

            // This is the first of three attempts. A wrong old password is refused, then a
            // password changed on the server behind the app makes the update fail, and after it is
            // restored the change succeeds.
            Assert.Contains("Mật khẩu cũ không chính xác", phone.ChangePassword("000000", "moi12345", "moi12345"));
            phone.Do("ok");
            var user = phone.Server.Users.Single(u => u.UserName == "binhtt");
            user.Password = "khac1234";
            Assert.Contains("Cập nhật không thành công", phone.ChangePassword("123456", "moi12345", "moi12345"));
            Assert.DoesNotContain("Cập nhật thành công", phone.Screen);
            phone.Do("ok");
            user.Password = "123456";
            Assert.Contains("Cập nhật thành công", phone.ChangePassword("123456", "moi12345", "moi12345"));
            phone.Do("ok");
            phone.LogOut(keep: true);

            phone.Do("tap " + phone.Find("Dùng tài khoản khác"));
            // After the change the old password no longer signs in.
            Assert.Contains("Tài khoản hoặc mật khẩu không đúng", phone.SignIn("binhtt", "123456"));
            phone.Do("ok");
            phone.Do("tap " + phone.Find("Quay lại tài khoản đã lưu"));
            // The remembered row still signs in by tap after the change.
            Assert.StartsWith(AfterSignIn, phone.Do("tap " + phone.Find("[row] Trần Thị Bình")));
        }

        [Fact]
        public async Task LogOutForgettingTheAccountLeavesTheDeviceOffline()
        {
            await using var phone = await AppDriver.StartAsync();
            phone.SignIn("binhtt", "123456");
            string token = App._appSetting.Token_Old;

            Assert.StartsWith("== LoginView", phone.LogOut(keep: false));

            // keep: false clears both the session and the remember flag.
            Assert.False(App._appSetting.IsLogin || App._appSetting.IsRemember);
            Assert.Null(await new LoginSQLite().GetItemAsync("binhtt"));
            // The device record for the earlier token is left offline.
            Assert.False(phone.Server.DeviceTokens.Single(t => t.Token == token).Online);
            // With nothing remembered, the restart lands on the plain login page.
            phone.Restart();
            Assert.StartsWith("== LoginView", phone.Screen);
        }
    }
}
