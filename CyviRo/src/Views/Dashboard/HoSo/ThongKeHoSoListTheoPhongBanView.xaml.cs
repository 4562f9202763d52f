/*
 * Code-behind that only builds the department case file page from its compiled XAML in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.HoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThongKeHoSoListTheoPhongBanView : ContentPage
    {
        public ThongKeHoSoListTheoPhongBanView()
        {
            InitializeComponent();
        }
    }
}
