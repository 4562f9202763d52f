/*
 * Picks the chat cell each list row uses for a ListMessageDetail, choosing among eight templates
 * by the pair IsIncoming and the string MessageType. The templates are built once in the
 * constructor and reused for every row, so OnSelectTemplate only compares values and returns one
 * of them.
 */
using CyviRo.CustomCell;
using CyviRo.Models.Chats;
using Xamarin.Forms;

namespace CyviRo
{
    class ChatTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each pair holds the incoming and outgoing cell types for one message kind; all eight are
        /// readonly and set only in the constructor.
        /// </summary>
        readonly DataTemplate incomingDataTemplate;
        readonly DataTemplate outgoingDataTemplate;

        readonly DataTemplate incomingDataTemplate_img;
        readonly DataTemplate outgoingDataTemplate_img;

        readonly DataTemplate incomingDataTemplate_file;
        readonly DataTemplate outgoingDataTemplate_file;

        readonly DataTemplate incomingDataTemplate_video;
        readonly DataTemplate outgoingDataTemplate_video;

        public ChatTemplateSelector()
        {
            incomingDataTemplate = new DataTemplate(typeof(ChatIncomingViewCell));
            outgoingDataTemplate = new DataTemplate(typeof(ChatOutgoingViewCell));

            incomingDataTemplate_img = new DataTemplate(typeof(ChatIncomingViewCell_Img));
            outgoingDataTemplate_img = new DataTemplate(typeof(ChatOutgoingViewCell_Img));

            incomingDataTemplate_file = new DataTemplate(typeof(ChatIncomingViewCell_file));
            outgoingDataTemplate_file = new DataTemplate(typeof(ChatOutgoingViewCell_file));

            incomingDataTemplate_video = new DataTemplate(typeof(ChatIncomingViewCell_video));
            outgoingDataTemplate_video = new DataTemplate(typeof(ChatOutgoingViewCell_video));

        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast throws if the list holds any other item type, and a null item fails on the
            // first property read.
            var messageVm = (ListMessageDetail)item;
            // IsIncoming true selects the outgoing cells and false the incoming ones, and every
            // branch keeps this inversion; for example, IsIncoming true with MessageType "1"
            // returns outgoingDataTemplate_img.
            if (messageVm.IsIncoming == true && messageVm.MessageType == "0")
            {
                return outgoingDataTemplate;
            }
            else if(messageVm.IsIncoming == false && messageVm.MessageType == "0")
            {
                return incomingDataTemplate;
            }else if (messageVm.IsIncoming == true && messageVm.MessageType == "1")
            {
                return outgoingDataTemplate_img;
            }
            else if (messageVm.IsIncoming == false && messageVm.MessageType == "1")
            {
                return incomingDataTemplate_img;
            }
            else if (messageVm.IsIncoming == false && messageVm.MessageType == "4")
            {
                return incomingDataTemplate_file;
            }
            else if (messageVm.IsIncoming == true && messageVm.MessageType == "4")
            {
                return outgoingDataTemplate_file;
            }else if (messageVm.IsIncoming == false && messageVm.MessageType == "2")
            {
                return incomingDataTemplate_video;
            }
            else if (messageVm.IsIncoming == true && messageVm.MessageType == "2")
            {
                return outgoingDataTemplate_video;
            }
            // Any other MessageType, such as "3" or null, falls back to the plain cells with the
            // same inverted mapping.
            return messageVm.IsIncoming ? outgoingDataTemplate : incomingDataTemplate;
        }

    }
}
