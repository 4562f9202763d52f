using System.Collections.Generic;

namespace CyviRo.Models.DashBoard.VanBan
{
    /// <summary>
    /// A group of the recipient list ("Phòng ban" or "Người dùng"); isVisible opens it.
    /// </summary>
    public class NguoiDung_PhongBan_Model : ObservableProperty
    {
        public string keyloai { get; set; }
        public List<ObjectNguoiDungPhongBanModel> ObjectModel { get; set; }
        private bool _isVisible;
        public bool isVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }
    }
}
