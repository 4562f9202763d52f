/*
 * Chat user entry with identity, contact and token fields, plus selection, deletion and online
 * state.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace CyviRo.Models.Chats
{
    public class ListUser : ObservableProperty
    {
        public int id { get; set; }
        public int userID { get; set; }
        public int idFlag { get; set; }
        public string FullName { get; set; }
        public string UserName { get; set; }
        public string Avatar { get; set; }
        public string Email { get; set; }
        public string ListUserID { get; set; }
        public string TenPhongBan { get; set; }
        public string TenChucVu { get; set; }
        public string SDT { get; set; }
        public string Token { get; set; }

        /// <summary>
        /// IsSelected raises no change event, unlike IsOnline.
        /// </summary>
        public bool IsSelected { get; set; }
        public long flagGroup { get; set; }

        public long CreatedUserID { get; set; }
        /// <summary>
        /// IsDelete may be null; isCreate is nullable but starts as false.
        /// </summary>
        public bool? IsDelete { get; set; }
        public bool? isCreate { get; set; } = false;

        /// <summary>
        /// Read-only alias that returns TenPhongBan; it raises no change event of its own when
        /// TenPhongBan changes.
        /// </summary>
        public string NameSort
        {
            get { return TenPhongBan; }
        }
        bool _isOnline;
        public bool IsOnline
        {
            get { return _isOnline; }
            // Raises the change event on every assignment, even when the value is unchanged.
            set
            {
                _isOnline = value;
                OnPropertyChanged("IsOnline");
            }
        }
    }
}
