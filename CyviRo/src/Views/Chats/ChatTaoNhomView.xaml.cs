/*
 * Xamarin.Forms page whose content comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Chats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatTaoNhomView : ContentPage
    {
        public ChatTaoNhomView()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
