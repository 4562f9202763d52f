/*
 * Code-behind that only builds this login step's page from its compiled XAML in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CyviRo.Views.Member
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login_CodeKichHoatView : ContentPage
    {
        public Login_CodeKichHoatView()
        {
            InitializeComponent();
        }
    }
}
