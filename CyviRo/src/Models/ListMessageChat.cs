using CyviRo.Models.Chats.Lichsu;

namespace CyviRo.Models
{
    /// <summary>
    /// A row of the chat history list (ChatLichSuView): one local history row as the list shows it.
    /// </summary>
    public class ListMessageChat
    {
        /// <summary>
        /// The history row the list row was made from; opening the conversation reads it.
        /// </summary>
        public LichSuModel LichSu { get; set; }
        public string imageUser { get; set; }
        public string FullName { get; set; }
        public string PositionRoom { get; set; }
        public string SendbyMessage { get; set; }
        public string LastMessageUp { get; set; }
        public string TimeSend { get; set; }
        public int CountOn { get; set; }
    }
}
