/*
 * Turns taps on an incoming chat cell into actions on the tapped ListMessageDetail: most handlers
 * set its MessageType and run its TestCommand or LongCommand, while TappedViewCell opens a link
 * from the message text.
 */
using System;
using CyviRo.Models.Chats;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CyviRo.CustomCell
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChatIncomingViewCell : ViewCell
	{
		public ChatIncomingViewCell()
		{
			InitializeComponent();

		}

		void EventViewer(object sender, EventArgs e)
		{

			var obj = (e as TappedEventArgs).Parameter as ListMessageDetail;

			// MessageType is set before TestCommand runs, so the command receives the item already
			// tagged "5".
			obj.MessageType = "5";
			obj?.TestCommand.Execute(obj);


		}


		public Command TappedViewCell
		{
			get
			{
				// A new command is built on each get; it opens a URL only when checkURL returns a
				// non-empty string.
				return new Command<ListMessageDetail>(item =>
				{
					var link = App._common.checkURL(item.Message);
					if (!string.IsNullOrEmpty(link))
					{
						Device.OpenUri(new Uri(link, UriKind.Absolute));
					}
				});
			}
		}

		


		public Command TappedViewCell_reply
		{
			
			get
			{
				
				return new Command<ListMessageDetail>(item =>
				{
					item.MessageType = "scrollToMessage";

					item?.TestCommand.Execute(item);

				});
			}
		}
		public Command TappedLongViewCell
		{
			get
			{
				return new Command<ListMessageDetail>(item =>
				{
					item.MessageType = "0";
					item?.LongCommand.Execute(item);
				});
			}
		}
	}
}
