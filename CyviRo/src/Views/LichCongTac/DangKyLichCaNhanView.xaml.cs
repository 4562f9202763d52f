/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using CyviRo.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.LichCongTac
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DangKyLichCaNhanView : ContentPage
    {
        public DangKyLichCaNhanView()
        {
            // Builds the XAML-defined controls; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
