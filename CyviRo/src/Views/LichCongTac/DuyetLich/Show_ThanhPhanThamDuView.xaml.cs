/*
 * A Xamarin.Forms page whose content comes entirely from its compiled XAML, with no added
 * behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.LichCongTac.DuyetLich
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Show_ThanhPhanThamDuView : ContentPage
    {
        public Show_ThanhPhanThamDuView()
        {
            // Builds the XAML-declared controls, which exist only after this call.
            InitializeComponent();
        }
    }
}
