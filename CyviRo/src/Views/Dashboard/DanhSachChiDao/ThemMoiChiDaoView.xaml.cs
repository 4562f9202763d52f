/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemMoiChiDaoView : ContentPage
    {
        public ThemMoiChiDaoView()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
