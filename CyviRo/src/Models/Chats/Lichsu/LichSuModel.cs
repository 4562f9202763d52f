/*
 * A chat-history row, one per conversation group, stored in SQLite and bound to the UI. Only the
 * unread count and the online flag raise change notifications, so only those two update a bound
 * view on their own.
 */
using SQLite;
namespace CyviRo.Models.Chats.Lichsu
{
    public class LichSuModel : ObservableProperty
    {
        /// <summary>
        /// Because groupId is the primary key, the table holds at most one row for each group.
        /// </summary>
        [PrimaryKey]
        public long groupId { get; set; }
        public long messageid { get; set; }
        public string groupCode { get; set; }
        public string groupName { get; set; }
        public string createDate { get; set; }
        public string getDate { get; set; }
        public int imgFlag { get; set; }
        public int NotExist { get; set; }
        public string donviID { get; set; }
        public long senderid { get; set; }
        public long createdUserid { get; set; }
        public string receiverid { get; set; }
        private int _unReadCount;

        public int unReadCount
        {
            get => _unReadCount;
            // The change is announced on every set, even when the new value equals the old one.
            set
            {
                _unReadCount = value;
                OnPropertyChanged("unReadCount");
            }
        }

        private bool _isOnline;

        public bool IsOnline
        {
            get => _isOnline;
            set
            {
                _isOnline = value;
                OnPropertyChanged("IsOnline");
            }
        }

        public string message { get; set; }

        public string Avatar { get; set; }

        public string FullName { get; set; }

        public string Metatitles { get; set; }

        public long FlagIDGroup { get; set; }
    }
}
