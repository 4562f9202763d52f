/*
 * Makes four buttons on a Xamarin.Forms page act as a tab bar: the selected one is painted
 * DarkOrange and the other three LightGray. The constructor starts with btnxuly selected, and each
 * click handler repaints all four, so the current selection is held only in the button colors.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhSachVanBanView : ContentPage
    {
        public DanhSachVanBanView()
        {
            // InitializeComponent must run first, because it creates the button fields that the
            // next lines color.
            InitializeComponent();
            btnxuly.BackgroundColor = Color.DarkOrange;
            btnphoihop.BackgroundColor = Color.LightGray;
            btndauxuly.BackgroundColor = Color.LightGray;
            btntheodoi.BackgroundColor = Color.LightGray;
        }
        /// <summary>
        /// Repeats the constructor's coloring, so clicking btnxuly restores the starting look.
        /// </summary>
        private void Xuly_Clicked(object sender, EventArgs e)
        {
            btnxuly.BackgroundColor = Color.DarkOrange;
            btnphoihop.BackgroundColor = Color.LightGray;
            btndauxuly.BackgroundColor = Color.LightGray;
            btntheodoi.BackgroundColor = Color.LightGray;
        }

        /// <summary>
        /// Each handler sets all four colors, not just its own, so whichever button was orange
        /// before turns gray.
        /// </summary>
        private void btnphoihop_Clicked(object sender, EventArgs e)
        {
            btnphoihop.BackgroundColor = Color.DarkOrange;
            btnxuly.BackgroundColor = Color.LightGray;
            btndauxuly.BackgroundColor = Color.LightGray;
            btntheodoi.BackgroundColor = Color.LightGray;
        }

        private void btntheodoi_Clicked(object sender, EventArgs e)
        {
            btntheodoi.BackgroundColor = Color.DarkOrange;
            btnxuly.BackgroundColor = Color.LightGray;
            btndauxuly.BackgroundColor = Color.LightGray;
            btnphoihop.BackgroundColor = Color.LightGray;
        }

        /// <summary>
        /// Follows the same pattern; adding a fifth button means adding a line to every handler and
        /// to the constructor.
        /// </summary>
        private void btndauxuly_Clicked(object sender, EventArgs e) 
        {
            btndauxuly.BackgroundColor = Color.DarkOrange;
            btnxuly.BackgroundColor = Color.LightGray;
            btntheodoi.BackgroundColor = Color.LightGray;
            btnphoihop.BackgroundColor = Color.LightGray;
        }
    }
}
