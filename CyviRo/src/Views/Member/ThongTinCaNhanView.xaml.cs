/*
 * Code-behind for a compiled-XAML page whose constructor only builds the layout declared in its
 * markup.
 */
using CyviRo.ViewModels.Member;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Member
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThongTinCaNhanView : ContentPage
    {
        public ThongTinCaNhanView()
        {
            // Creates the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }

    }
}
