/*
 * Cell for outgoing chat messages whose tap handlers set a MessageType string on the bound message
 * and hand it to that message's own TestCommand or LongCommand, or open a link taken from the
 * message text.
 */
using System;
using CyviRo.Models.Chats;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatOutgoingViewCell : ViewCell
    {
        public ChatOutgoingViewCell()
        {
            InitializeComponent();
        }

        private void EventViewer(object sender, EventArgs e)
        {
            var item = (ListMessageDetail)((TappedEventArgs)e).Parameter;
            item.MessageType = "5";
            item?.TestCommand.Execute(item);
        }

        /// <summary>
        /// Each read of these expression-bodied properties builds a new Command instance.
        /// </summary>
        public Command TappedViewCell => new Command<ListMessageDetail>(item =>
        {
            // The link is opened only when checkURL returns a non-empty string for the message
            // text.
            if (!string.IsNullOrEmpty(App._common.checkURL(item.Message)))
            {
                Device.OpenUri(new Uri(App._common.checkURL(item.Message)));
            }
        });
        public Command TappedViewCell_reply => new Command<ListMessageDetail>(item =>
        {
            item.MessageType = "scrollToMessage";
            item?.TestCommand.Execute(item);
        });
        public Command TappedLongViewCell => new Command<ListMessageDetail>(item =>
        {
            item.MessageType = "0";
            item?.LongCommand.Execute(item);
        });
    }
}
