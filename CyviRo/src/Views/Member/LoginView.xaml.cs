/*
 * Code-behind that only builds the login page from its compiled XAML in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CyviRo.Views.Member
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage
    {
        public LoginView()
        {
            InitializeComponent();
        }
    }
}
