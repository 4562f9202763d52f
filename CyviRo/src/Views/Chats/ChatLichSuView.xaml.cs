/*
 * Code-behind for a chat history page that toggles a right-side modal and slides a filter panel in
 * and out. The image button flips isShowFilter and the tap gesture forces it to false; both then
 * call OnAnimationViewFilterState, which reads that flag to choose showing or hiding.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Chats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatLichSuView : ContentPage
    {
        /// <summary>
        /// Defaults to false, so the first image-button tap shows the filter.
        /// </summary>
        bool isShowFilter;
        public ChatLichSuView()
        {
            InitializeComponent();
        }
        private void GoOptionMenu(object sender, EventArgs e)
        {
            ModalRight.IsVisible = !ModalRight.IsVisible;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Always hides, whatever the current state.
            isShowFilter = false;
            OnAnimationViewFilterState();
        }
        /// <summary>
        /// Callers don't await this, so they return before the animation finishes.
        /// </summary>
        async void OnAnimationViewFilterState(uint timeHidden = 500)
        {
            //A bottom Height to hide
            var hiddenHeight = this.stackContainFilter.Height;

            //Check to Show filter view
            if(isShowFilter == true)
            {
                // Made visible and moved down with zero duration first, so it slides up from below
                // instead of popping in.
                this.frameThuTuc.IsVisible = true;

                //Hide to bottom
                await this.frameThuTuc.TranslateTo(0, hiddenHeight - 100, 0);

                //Show filter view
                this.stackContainFilter.IsVisible = true;

                //Show Appearing
                await this.frameThuTuc.TranslateTo(0, 0, timeHidden, Easing.SinIn);
            }
            //Else Hide filter view
            else
            {
                //Hidden to bottom
                await this.frameThuTuc.TranslateTo(0, hiddenHeight -100, timeHidden, Easing.SinOut);

                //Hide filter view
                this.stackContainFilter.IsVisible = false;
                // Hidden only after the slide-down completes, so the exit animation stays visible.
                this.frameThuTuc.IsVisible = false;
            }
        }
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Flipping the flag lets one button both open and close the filter.
            isShowFilter = !isShowFilter;
            OnAnimationViewFilterState();
        }
        private void ClosedModal(object sender, EventArgs e)
        {
            ModalRight.IsVisible = false;
        }

        void btnChatBot_DragEnd(object sender, EventArgs e)
        {
        }

        void btnChatBot_Dragging(object sender, EventArgs e)
        {
        }
    }
}
