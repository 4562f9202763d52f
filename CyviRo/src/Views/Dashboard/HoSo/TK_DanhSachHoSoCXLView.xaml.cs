/*
 * Code-behind that only builds the open case file page from its compiled XAML in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.HoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TK_DanhSachHoSoCXLView : ContentPage
    {
        public TK_DanhSachHoSoCXLView()
        {
            InitializeComponent();
        }
    }
}
