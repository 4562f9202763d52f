/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Chats.Modal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Chat_SearchDonVi_ChucVuView : ContentPage
    {
        public Chat_SearchDonVi_ChucVuView()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
