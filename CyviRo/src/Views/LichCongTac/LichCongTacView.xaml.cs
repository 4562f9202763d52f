/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML; tapping a timeline
 * entry clears the list's selection.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyviRo.CustomRenderers;

namespace CyviRo.Views.LichCongTac
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LichCongTacView : ContentPage
    {
        public LichCongTacView()
        {
            // Builds the XAML controls, including timelineListView, which the handlers below need.
            InitializeComponent();
        }

        private void timelineListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Resetting the selection keeps the tapped row from staying highlighted.
            timelineListView.SelectedItem = null;
        }

        private void btnChatBot_DragEnd(object sender, EventArgs e)
        {
        }

        private void btnChatBot_Dragging(object sender, EventArgs e)
        {
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
        }
    }
}
