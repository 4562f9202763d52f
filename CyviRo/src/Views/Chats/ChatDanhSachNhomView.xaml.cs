/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Chats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatDanhSachNhomView : ContentPage
    {
        public ChatDanhSachNhomView()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }

    }
}
