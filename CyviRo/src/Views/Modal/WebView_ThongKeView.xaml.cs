using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Modal
{
    /// <summary>
    /// A report of the statistics menu, shown as the web page at its address.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebView_ThongKeView : ContentPage
    {
        public WebView_ThongKeView()
        {
            InitializeComponent();
        }
    }
}
