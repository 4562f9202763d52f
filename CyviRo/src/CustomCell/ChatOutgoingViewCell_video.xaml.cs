/*
 * A chat list cell for outgoing video messages that turns taps into actions on the tapped message.
 * Most handlers read a ListMessageDetail from the gesture parameter, sometimes set its
 * MessageType, and then run that message's own TestCommand or LongCommand. The delete option
 * instead publishes the parameter's text through MessagingCenter, under a key chosen from the
 * current page's type name.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatOutgoingViewCell_video : ViewCell
    {
        public ChatOutgoingViewCell_video()
        {
            InitializeComponent();
        }

        private void eventClick(object sender, EventArgs e)
        {
            try
            {
                // If the parameter is not a ListMessageDetail, the cast throws and the catch below
                // calls Debugger.Break.
                Models.Chats.ListMessageDetail event_video = (Models.Chats.ListMessageDetail)((TappedEventArgs)e)?.Parameter;
                if (event_video != null)
                {
                    event_video.TestCommand.Execute(event_video);
                }
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }

        private void OptionImage(object sender, EventArgs e)
        {
            var data = ((TappedEventArgs)e).Parameter.ToString();
            // A parameter whose text is "0" sends nothing.
            if (data != "0")
            {
                var curpage = Prism.Common.PageUtilities.GetCurrentPage(Application.Current.MainPage).ToString();
                // Keeps the text after the last dot, so "App.Views.ChatCongViec" becomes
                // "ChatCongViec". A page matching none of the three names sends nothing.
                var page = curpage.Substring(curpage.LastIndexOf(".") + 1);

                if (page == "ChatingPrivated")
                {
                    MessagingCenter.Send<string>(data, "Ms_Delete");
                }
                else if (page == "ChatNhomCaNhan")
                {
                    MessagingCenter.Send<string>(data, "Ms_Delete_Room");
                }
                else if (page == "ChatCongViec")
                {
                    MessagingCenter.Send<string>(data, "Ms_Delete_CV");
                }
            }
        }

        private void EventViewer(object sender, EventArgs e)
        {
            Models.Chats.ListMessageDetail event_video = (Models.Chats.ListMessageDetail)((TappedEventArgs)e)?.Parameter;
            if (event_video != null)
            {
                // The message type is set before the command runs, so TestCommand receives "5"
                // here and "2" from TappedViewCell_Video.
                event_video.MessageType = "5";
                event_video.TestCommand.Execute(event_video);
            }
        }

        public Command TappedViewCell_Video
        {
            get
            {
                // Each read of this property builds a new Command.
                return new Command<Models.Chats.ListMessageDetail>((item) =>
                {
                    if (item != null)
                    {
                        item.MessageType = "2";
                        item.TestCommand.Execute(item);
                    }
                });
            }
        }
        public Command TappedLongViewCell_Video
        {
            get
            {
                return new Command<Models.Chats.ListMessageDetail>((item) =>
                {
                    if (item != null)
                    {
                        item.MessageType = "2";
                    }
                    // A null item skips both the type change and LongCommand.
                    item?.LongCommand.Execute(item);
                });
            }
        }
    }
}
