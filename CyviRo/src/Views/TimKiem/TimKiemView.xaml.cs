/*
 * Runs a search page with two tab buttons and a sliding filter panel. The constructor and both
 * click handlers color the chosen button blue with white text and the other light gray with black
 * text. Button_Clicked shows or hides FrameTimKiem by sliding it vertically over a distance equal
 * to ContainFilter's height.
 */
using CarouselView.FormsPlugin.Abstractions;
using CyviRo.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace CyviRo.Views.TimKiem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimKiemView : ContentPage
    {
        private bool isShowFilter = false;
        public TimKiemView()
        {
            InitializeComponent();
            // Starts with btn_vanbanden as the selected tab.
            btn_vanbandi.BackgroundColor = Color.LightGray;
            btn_vanbandi.TextColor = Color.Black;
            btn_vanbanden.TextColor = Color.White;
            btn_vanbanden.BackgroundColor = Color.CornflowerBlue;
        }
        private void btn_vanbanden_Clicked(object sender, EventArgs e)
        {
            btn_vanbanden.TextColor = Color.White;
            btn_vanbanden.BackgroundColor = Color.CornflowerBlue;

            btn_vanbandi.BackgroundColor = Color.LightGray;
            btn_vanbandi.TextColor = Color.Black;
        }

        private void btn_vanbandi_Clicked(object sender, EventArgs e)
        {
            btn_vanbandi.TextColor = Color.White;
            btn_vanbandi.BackgroundColor = Color.CornflowerBlue;

            btn_vanbanden.BackgroundColor = Color.LightGray;
            btn_vanbanden.TextColor = Color.Black;
        }

        async void OnAnimationViewFilterState(uint timeHidden = 500)
        {
            double heightStackFilter = ContainFilter.Height;

            if (!FrameTimKiem.IsVisible)
            {
               
                FrameTimKiem.IsVisible = true;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A zero-length translate snaps the frame down by the container height before
                    // it eases back to 0, so it appears to slide up into place.
                    await FrameTimKiem.TranslateTo(0, heightStackFilter, 0);
                    await FrameTimKiem.TranslateTo(0, 0, timeHidden, Easing.SinIn);
                });
            }
            else
            {
                await FrameTimKiem.TranslateTo(0, heightStackFilter, timeHidden, Easing.SinOut);
                // The frame is hidden only after the slide-out finishes, so the motion stays
                // visible.
                FrameTimKiem.IsVisible = false;
            }
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            this.OnAnimationViewFilterState();
        }
    }
}
