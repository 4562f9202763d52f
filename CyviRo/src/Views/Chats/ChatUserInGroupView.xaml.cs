/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Chats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatUserInGroupView : ContentPage
    {
        public ChatUserInGroupView()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
