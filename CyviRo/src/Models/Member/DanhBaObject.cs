using SQLite;

namespace CyviRo.Models.Member
{
    /// <summary>
    /// A contact of the user's unit, as DownLoadDanhBa returns it; also the local contact table
    /// (DanhBaSQLite), keyed by UserID.
    /// </summary>
    public class DanhBaObject : ObservableProperty
    {
        [PrimaryKey]
        public int UserID { get; set; }
        public string FullName { get; set; }

        /// <summary>
        /// "~/Uploads/..." from the server (the client prefixes Url_Web), or "profile.png".
        /// </summary>
        public string UrlImage { get; set; }
        public string Email { get; set; }
        public string SDT { get; set; }
        public string SoDienThoai { get; set; }
        public int? ChucVuID { get; set; }
        public int? PhongBanID { get; set; }
        public int? DonViId { get; set; }
        public string TenPhongBan { get; set; }
        public string TenChucVu { get; set; }
        public string TenDonVi { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        private bool _isVisible;

        /// <summary>
        /// Expands one row of the contact list; never stored.
        /// </summary>
        [Ignore]
        public bool isVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        /// <summary>
        /// Group key of the contact lists, which order by FullName: its initial (null without a name).
        /// </summary>
        [Ignore]
        public string NameSort
        {
            get { return string.IsNullOrEmpty(FullName) ? null : FullName.Substring(0, 1).ToUpper(); }
        }
    }
}
