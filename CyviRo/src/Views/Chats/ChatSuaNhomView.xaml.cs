/*
 * Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Chats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSuaNhomView : ContentPage
    {
        public ChatSuaNhomView()
        {
            // Builds the controls declared in the XAML before any use.
            InitializeComponent();
        }
    }
}
