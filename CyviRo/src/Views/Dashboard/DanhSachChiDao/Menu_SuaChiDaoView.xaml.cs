/*
 * Xamarin.Forms page code-behind; its content is defined entirely in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu_SuaChiDaoView : ContentPage
    {
        public Menu_SuaChiDaoView()
        {
            // Builds the controls declared in XAML, so it must run before any are used.
            InitializeComponent();
        }
    }
}
