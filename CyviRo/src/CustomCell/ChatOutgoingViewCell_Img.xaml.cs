/*
 * A Xamarin.Forms list cell whose tap handlers take a ListMessageDetail from the tap parameter and
 * pass it back to that item's own TestCommand or LongCommand, sometimes after setting its
 * MessageType first. OptionImage instead reads the tap parameter as an id and, unless it is "0",
 * broadcasts it through MessagingCenter. The message key is picked by the class name of the
 * current page. The cell keeps no state of its own beyond an optional INavigation.
 */
using CyviRo.Effects;
using CyviRo.Extensions;
using System;
using Prism.Common;
using CyviRo.Converters;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatOutgoingViewCell_Img : ViewCell
    {
        private readonly INavigation navigation;
        public ChatOutgoingViewCell_Img(INavigation navigation)
        {
            InitializeComponent();
            this.navigation = navigation;
        }
        /// <summary>
        /// With this constructor, navigation stays null.
        /// </summary>
        public ChatOutgoingViewCell_Img()
        {
            InitializeComponent();
        }
        private void eventClick(object sender, EventArgs e)
        {
            try
            {
                // A null or non-tap EventArgs, or a parameter of another type, gives a null item,
                // and the handler returns without acting.
                var tappedEventArgs = e as Xamarin.Forms.TappedEventArgs;
                var item = tappedEventArgs?.Parameter as Models.Chats.ListMessageDetail;
                if (item is null)
                    return;
                item.TestCommand.Execute(item);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        private void OptionImage(object sender, EventArgs e)
        {
            // The cast throws if e is not TappedEventArgs or if Parameter is null; the id is
            // compared only as text.
            string Id = ((TappedEventArgs)e).Parameter.ToString();
            if (Id != "0")
            {
                string fullpath = PageUtilities.GetCurrentPage(Application.Current.MainPage).ToString();
                // Keeps the text after the last dot of the page's string form (by default its full
                // type name), e.g. "A.B.ChatCongViec" gives "ChatCongViec"; with no dot,
                // LastIndexOf returns -1 and the whole string is kept.
                string methodname = fullpath.Substring(fullpath.LastIndexOf(".") + 1);

                // Any other page name sends nothing.
                if (methodname == "ChatingPrivated")
                {
                    MessagingCenter.Send(Id, "Ms_Delete");
                }
                else if (methodname == "ChatNhomCaNhan")
                {
                    MessagingCenter.Send(Id, "Ms_Delete_Room");
                }else if (methodname == "ChatCongViec")
                {
                    MessagingCenter.Send(Id, "Ms_Delete_CV");
                }
            }
        }
        private void EventViewer(object sender, EventArgs e)
        {
            var tappedEventArgs = e as Xamarin.Forms.TappedEventArgs;
            Models.Chats.ListMessageDetail item = tappedEventArgs?.Parameter as Models.Chats.ListMessageDetail;
            if (item is null)
                return;
            // The item is changed before its command runs, so the command sees the new
            // MessageType.
            item.MessageType = "5";
            item.TestCommand.Execute(item);
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public Command TappedViewCell_Image
        {
            get
            {
                return new Command<CyviRo.Models.Chats.ListMessageDetail>(item =>
                {
                    if (item is null)
                        return;
                    item.MessageType = "1";
                    item.TestCommand.Execute(item);
                });
            }
        }

        public Command TappedLongViewCell_Image
        {
            get
            {
                return new Command<CyviRo.Models.Chats.ListMessageDetail>(item =>
                {
                    if (item is null)
                        return;
                    // Sets the same MessageType as the plain tap but routes to LongCommand
                    // instead.
                    item.MessageType = "1";
                    item?.LongCommand.Execute(item);
                });
            }
        }
    }
}
