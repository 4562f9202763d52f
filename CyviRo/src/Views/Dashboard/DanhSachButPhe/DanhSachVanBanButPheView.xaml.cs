/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using CyviRo.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachButPhe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhSachVanBanButPheView : ContentPage
    {
        public DanhSachVanBanButPheView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
