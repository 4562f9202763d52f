/*
 * Backs a Xamarin.Forms page whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Model
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Modal_ViewMedia : ContentPage
    {
        
        public Modal_ViewMedia()
        {
            // Loads the XAML content; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
