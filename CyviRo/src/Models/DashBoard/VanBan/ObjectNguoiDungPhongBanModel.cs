namespace CyviRo.Models.DashBoard.VanBan
{
    /// <summary>
    /// A forwarding recipient: a user (NguoiDungID and PhongBanID) or a department (PhongBanID
    /// only); isCheck marks it chosen in the recipient list.
    /// </summary>
    public class ObjectNguoiDungPhongBanModel : ObservableProperty
    {
        public int? NguoiDungID { get; set; }
        public int? PhongBanID { get; set; }
        public string TenNguoiDungOrPhongBan { get; set; }
        private bool _isCheck;
        public bool isCheck
        {
            get => _isCheck;
            set => SetProperty(ref _isCheck, value);
        }
    }
}
