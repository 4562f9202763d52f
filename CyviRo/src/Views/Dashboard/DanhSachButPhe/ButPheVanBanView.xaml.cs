/*
 * Xamarin.Forms page whose interface comes entirely from its compiled XAML, with no added
 * behavior.
 */
using CyviRo.ViewModels.Dashboard.DanhSachButPhe;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachButPhe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButPheVanBanView : ContentPage
    {
        public ButPheVanBanView()
        {
            // Builds the controls declared in XAML; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
