/*
 * Code-behind for a content page whose XAML is compiled at build time; it adds no logic beyond
 * loading that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XuLyVanBanView : ContentPage
    {
        public XuLyVanBanView()
        {
            InitializeComponent();
        }
    }
}
