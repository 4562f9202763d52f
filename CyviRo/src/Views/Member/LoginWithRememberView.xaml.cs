/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CyviRo.Views.Member
{   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginWithRememberView : ContentPage
    {
        public LoginWithRememberView()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
