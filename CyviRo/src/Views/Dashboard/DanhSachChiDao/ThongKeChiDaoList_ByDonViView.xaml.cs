/*
 * Xamarin.Forms page whose content comes wholly from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThongKeChiDaoList_ByDonViView : ContentPage
    {
        public ThongKeChiDaoList_ByDonViView()
        {
            // Builds the XAML-defined elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
