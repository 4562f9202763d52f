/*
 * A Xamarin.Forms list cell for outgoing file messages whose gesture handlers take a
 * ListMessageDetail from the tap parameter and hand it back to that item's own commands. The tap
 * and long-press commands stamp a message type on the item before calling its TestCommand or
 * LongCommand. The option handler sends the tapped position through MessagingCenter, under a
 * message name chosen from the current page's type name.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Prism.Common;
using CyviRo.Models.Chats;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatOutgoingViewCell_file : ViewCell
    {
        public ChatOutgoingViewCell_file()
        {
            InitializeComponent();
        }

        private void OnDownloadDocument(object sender, EventArgs e)
        {
            try
            {
                // A parameter that is not a ListMessageDetail makes the cast throw, and the catch
                // below handles it.
                ListMessageDetail parameter = (ListMessageDetail)((TappedEventArgs)e)?.Parameter;
                if (parameter != null)
                {
                    parameter.TestCommand.Execute(parameter);
                }
            }
            catch (Exception)
            {
                // The exception is dropped, so a failed cast or command leaves the tap with no
                // effect.
                System.Diagnostics.Debugger.Break();
            }
        }

        void EventViewer(object sender, EventArgs e)
        {
            var item = (ListMessageDetail)((TappedEventArgs)e)?.Parameter;
            item.MessageType = "5";
            if (item != null)
            {
                // The item is its own command parameter, now carrying MessageType "5" instead of
                // the "4" set by the commands below.
                item.TestCommand.Execute(item);
            }
        }

        void OptionImage(object sender, EventArgs e)
        {
            string Position = ((TappedEventArgs)e).Parameter.ToString();

            // Position "0" sends nothing.
            if (Position != "0")
            {
                var _page = PageUtilities.GetCurrentPage(Application.Current.MainPage).ToString();
                // Keeps the type name after the last dot, e.g. "CyviRo.Views.ChatingPrivated"
                // gives "ChatingPrivated". With no dot, the whole string is kept.
                string SubNameofPage = _page.Substring(_page.LastIndexOf(".") + 1);
                // Only these three page names send a message, and any other page sends nothing.
                if (SubNameofPage == "ChatingPrivated")
                {
                    MessagingCenter.Send(Position, "Ms_Delete");
                }
                else if (SubNameofPage == "ChatNhomCaNhan")
                {
                    MessagingCenter.Send(Position, "Ms_Delete_Room");
                }
                else if (SubNameofPage == "ChatCongViec")
                {
                    MessagingCenter.Send(Position, "Ms_Delete_CV");
                }
            }
        }

        public Command TappedViewCell_File
        {
            get
            {
                // Each read of this property builds a new Command.
                return new Command<ListMessageDetail>((item) =>
                {
                    item.MessageType = "4";
                    if (item != null)
                        item.TestCommand.Execute(item);
                });
            }
        }

        public Command TappedLongViewCell_File
        {
            get
            {
                return new Command<ListMessageDetail>((item) =>
                {
                    item.MessageType = "4";
                    // A long press goes to LongCommand instead of TestCommand.
                    item?.LongCommand.Execute(item);
                });
            }
        }
    }
}
