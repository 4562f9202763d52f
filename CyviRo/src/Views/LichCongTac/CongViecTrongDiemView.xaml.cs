/*
 * Defines a Xamarin.Forms content page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CyviRo.Views.LichCongTac
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CongViecTrongDiemView : ContentPage
    {
        public CongViecTrongDiemView()
        {
            // Builds the XAML-declared controls; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
