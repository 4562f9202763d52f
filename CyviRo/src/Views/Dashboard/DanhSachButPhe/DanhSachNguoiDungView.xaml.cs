/*
 * Code-behind for a Xamarin.Forms view; its XAML is compiled at build time, and the constructor
 * only loads it.
 */
namespace CyviRo.Views.Dashboard.DanhSachButPhe
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhSachNguoiDungView
    {
        public DanhSachNguoiDungView()
        {
            InitializeComponent();
        }
    }
}
