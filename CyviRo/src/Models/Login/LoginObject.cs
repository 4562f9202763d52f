using SQLite;

namespace CyviRo.Models.Login
{
    /// <summary>
    /// A remembered account on this device, one row per user name.
    /// </summary>
    public class LoginObject
    {
        [PrimaryKey]
        public string UseName { get; set; }
        public string PassWord { get; set; }
        public string FullName { get; set; }
        public string AvataBase64 { get; set; }
        public string Token { get; set; }
    }
}
