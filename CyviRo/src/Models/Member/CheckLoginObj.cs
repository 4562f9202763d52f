namespace CyviRo.Models.Member
{
    /// <summary>
    /// The signed-in user as the server's CheckLogin returns it; UserID 0 or a null result means
    /// a wrong account or password. Passed between the login pages as "UserInfo".
    /// </summary>
    public class CheckLoginObj
    {
        public int UserID { get; set; }
        public int? DonViID { get; set; }
        public int? PhongBanID { get; set; }
        public string HoTen { get; set; }
        public string PhanQuyen { get; set; }

        /// <summary>
        /// Base64 image data, or the literal "profile.png" when the user has no avatar.
        /// </summary>
        public string Avatar { get; set; }
        public string SoDT { get; set; }
        public string Email { get; set; }
    }
}
