using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.LichCongTac.DuyetLich
{
    /// <summary>
    /// Change of a schedule entry's time or place, with the reason (DoiLichViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoiLichView : ContentPage
    {
        public DoiLichView()
        {
            InitializeComponent();
        }
    }
}
