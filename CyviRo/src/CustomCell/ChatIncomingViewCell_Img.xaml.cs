/*
 * Backs a list cell for an incoming image message: each tap handler and command takes the
 * ListMessageDetail passed as the tap parameter, may set its MessageType, and then runs that
 * item's own TestCommand or LongCommand, so the item decides what the tap does.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using CyviRo.Effects;
using CyviRo.Models.Chats;
using System;
using System.Diagnostics;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.CustomCell
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChatIncomingViewCell_Img : ViewCell
	{
		public ChatIncomingViewCell_Img ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Runs TestCommand and leaves MessageType as it is; any exception breaks into the debugger
		/// and is then swallowed.
		/// </summary>
		void eventClick(object sender, EventArgs e)
		{
			try
			{
				var tapGestureRecognizer = e as TappedEventArgs;
				var tapped = tapGestureRecognizer?.Parameter as ListMessageDetail;
				if (tapped != null)
				{
					tapped.TestCommand.Execute(tapped);
				}

			}
			catch (Exception ex)
			{
				Debugger.Break();
			}
		}
        /// <summary>
        /// Sets type "5" before running TestCommand, so that command can tell this tap apart from
        /// the others.
        /// </summary>
        void EventViewer(Object sender, EventArgs e)
        {
            var tapGestureRecognizer = e as TappedEventArgs;
            var tapped = tapGestureRecognizer?.Parameter as ListMessageDetail;
            if (tapped != null)
            {
                tapped.MessageType = "5";
                tapped.TestCommand.Execute(tapped);
            }
        }
   

        public Command TappedViewCell_Image
        {
            get
            {
				// Every get builds a new Command, and a null parameter does nothing.
				return new Command<ListMessageDetail>((item) =>
				{
					if (item != null)
					{
                        item.MessageType = "1";
						item.TestCommand.Execute(item);
					}
                    
                });
            }
        }
        public Command TappedLongViewCell_Image
        {
            get
            {
                return new Command<ListMessageDetail>((item) =>
                {
                    // The if covers only the assignment; the ?. below guards the call on null.
                    if (item != null)
                        item.MessageType = "1";
                    item?.LongCommand.Execute(item);
                });
            }
        }

    }
}
