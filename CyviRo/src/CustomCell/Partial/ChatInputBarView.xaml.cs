/*
 * Chat input bar whose message editor grows with its text up to 100 units, goes back to automatic
 * height when emptied, and raises HideModalFile when focused and ChooseFile when the file button
 * is clicked.
 */
using System;
using Xamarin.Forms;

namespace CyviRo.CustomCell.Partial
{
    public partial class ChatInputBarView : ContentView
    {
        public event EventHandler ChooseFile;
        public event EventHandler HideModalFile;

        public ChatInputBarView()
        {
            InitializeComponent();
            // Handlers are attached after InitializeComponent, which creates TextMessage.
            TextMessage.TextChanged += TextMessage_TextChanged;
            TextMessage.PropertyChanged += TextMessage_PropertyChanged;
            TextMessage.Focused += TextMessage_Focused;
        }

        private void TextMessage_Focused(object sender, FocusEventArgs e)
        {
            HideModalFile(sender, e);
        }

        private void TextMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null old or new text skips resizing entirely.
            if (e.OldTextValue == null || e.NewTextValue == null)
                return;
            int oldTextLength = e.OldTextValue.Length;
            int newTextLength = e.NewTextValue.Length;
            if (string.IsNullOrEmpty(TextMessage.Text))
            {
                // -1 clears the height request so the editor sizes itself again.
                TextMessage.HeightRequest = -1;
            }
            else
            {
                if (TextMessage.Height <= 100)
                {
                    if (TextMessage.Height == 100)
                    {
                        // At exactly 100 the height is pinned only while text grows, e.g. 10 to 11
                        // characters; below 100 the editor keeps growing.
                        if (newTextLength > oldTextLength)
                        {
                            TextMessage.HeightRequest = 100;
                        }
                    }
                }
                else
                {
                    // Taller than 100 is clamped back to 100.
                    TextMessage.HeightRequest = 100;
                }
            }
        }

        private void TextMessage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs on every property change, including Height, so growth without a text change is
            // clamped too.
            if (TextMessage.Height > 100)
            {
                TextMessage.HeightRequest = 100;
            }
        }

        private void btnChonfile_Clicked(object sender, EventArgs e)
        {
            ChooseFile(sender, e);
        }
    }
}
