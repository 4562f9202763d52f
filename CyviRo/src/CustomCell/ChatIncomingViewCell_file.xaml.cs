/*
 * Forwards taps on an incoming file message in a chat list to that message's own commands. The tap
 * handlers and the two command properties each pull out the ListMessageDetail, some first
 * overwrite its MessageType with a string code, and then run its TestCommand or LongCommand with
 * the item itself as the parameter.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using CyviRo.Models.Chats;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatIncomingViewCell_file : ViewCell
    {
        public ChatIncomingViewCell_file()
        {
            InitializeComponent();
        }

        private void OnDownloadDocument(object sender, EventArgs e)
        {
            try
            {
                // Any tap argument or parameter that is not a ListMessageDetail yields null, so
                // the tap is ignored.
                ListMessageDetail item = (e as TappedEventArgs)?.Parameter as ListMessageDetail;
                if (item != null)
                {
                    item.TestCommand.Execute(item);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from the command are swallowed; with a debugger attached, execution
                // pauses here.
                System.Diagnostics.Debugger.Break();
            }
        }
        private void EventViewer (object sender, EventArgs e)
        {
            var item = (e as TappedEventArgs)?.Parameter as ListMessageDetail;
            if (item != null)
            {
                // MessageType is set before executing, so TestCommand sees "5" instead of the
                // message's previous type.
                item.MessageType = "5";
                item.TestCommand.Execute(item);
            }
        }

        public Command TappedViewCell_File
        {
            get
            {
                // Every read of the property builds a new Command instance.
                return new Command<ListMessageDetail>(item =>
                {
                    if (item != null)
                    {
                        item.MessageType = "4";
                        item.TestCommand.Execute(item);
                    }
                });
            }
        }

        public Command TappedLongViewCell_File
        {
            get
            {
                return new Command<ListMessageDetail>(item =>
                {
                    if (item != null)
                    {
                        item.MessageType = "4";
                    }

                    // A null item skips LongCommand entirely.
                    item?.LongCommand.Execute(item);
                });
            }
        }
    }
}
