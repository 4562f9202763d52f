/*
 * Code-behind for a Xamarin.Forms page whose content is defined in compiled XAML.
 */
using CyviRo.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Chats.Modal
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChatModalImageView : ContentPage
	{
		public ChatModalImageView ()
		{
			// Loads the XAML layout; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
