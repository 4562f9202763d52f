/*
 * Code-behind for a chat list cell showing an incoming video message. Each tap handler reads the
 * ListMessageDetail passed as the tap parameter, may overwrite its MessageType, and passes the
 * item to the item's own TestCommand or LongCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatIncomingViewCell_video : ViewCell
    {
        public ChatIncomingViewCell_video()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards the tapped item unchanged. A null parameter skips the call, while a failed cast
        /// or an exception from the command breaks into an attached debugger instead of
        /// propagating.
        /// </summary>
        private void eventClick(object sender, System.EventArgs e)
        {
            var eventArgs = e as TappedEventArgs;
            try
            {
                Models.Chats.ListMessageDetail info = (Models.Chats.ListMessageDetail)eventArgs?.Parameter;
                if (info != null)
                {
                    info.TestCommand.Execute(info);
                }

            }
            catch (System.Exception)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        private void EventViewer(object sender, System.EventArgs e)
        {
            var eventArgs = e as TappedEventArgs;
            Models.Chats.ListMessageDetail info = (Models.Chats.ListMessageDetail)eventArgs?.Parameter;
            if (info != null)
            {
                // Unlike eventClick, MessageType is overwritten with "5" before the command runs,
                // so the same TestCommand receives a different type for this gesture.
                info.MessageType = "5";
                info.TestCommand.Execute(info);
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command. A null item does nothing.
        /// </summary>
        public Command TappedViewCell_Video
        {
            get
            {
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
                    item?.LongCommand.Execute(item);
                });
            }
        }
    }
}
