using Prism.Navigation;
using CyviRo.ViewModels;
using CyviRo.ViewModels.Dashboard.DanhSachChiDao;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThongKeChiDaoListView : ContentPage {
    }
}
