/*
 * Code-behind for a Xamarin.Forms page whose constructor loads the page's compiled XAML layout.
 */
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.MenuLeft.BaoCaoThongKe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThongKeBaoCaoHomeView: ContentPage
    {

        public ThongKeBaoCaoHomeView()
        {
            // Builds the elements declared in XAML, so any code using named elements must come
            // after this call.
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
        }
    }
}
