/*
 * Code-behind for a XAML-defined content view whose constructor only loads the compiled markup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalCopy : ContentView
    {
        public ModalCopy()
        {
            // Named XAML elements are null until this call creates them.
            InitializeComponent();
        }
    }
}
