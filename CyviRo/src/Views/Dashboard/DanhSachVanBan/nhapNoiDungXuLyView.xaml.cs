/*
 * Page code-behind whose constructor only builds the controls declared in its XAML, which is
 * compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class nhapNoiDungXuLyView : ContentPage
    {
        public nhapNoiDungXuLyView()
        {
            InitializeComponent();
        }
    }
}
