/*
 * Code-behind for a XAML page, compiled at build time, whose constructor only loads the page's
 * markup.
 */
namespace CyviRo.Views.Model
{
    using Syncfusion.SfCalendar.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Model_CTNhacViecView : ContentPage
    {
        public Model_CTNhacViecView()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
