namespace CyviRo.Models
{
    /// <summary>
    /// A signed-in user of the unit in the "Đang hoạt động" panel of the chat history.
    /// </summary>
    public class Thanhphanthamgia
    {
        public long userID { get; set; }
        public string FullName { get; set; }
        public string imageUser { get; set; }
        public string LastLoginSoft { get; set; }
    }
}
