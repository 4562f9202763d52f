/*
 * Code-behind for a modal page that broadcasts each picker selection through MessagingCenter under
 * its own message name, and plays a short press animation on the update button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Model
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Modal_ThemNhacViecView : ContentPage
	{
		public Modal_ThemNhacViecView ()
		{
			InitializeComponent ();
		}

		void Picker_SelectedIndexChanged (object sender, EventArgs e)
		{
			var selectedItem = (sender as Picker).SelectedItem;
			// SelectedItem is null when the selection is cleared, so no message is sent then.
			if (selectedItem != null)
				MessagingCenter.Send<object>(selectedItem, "ThoiGianNhacNho");
		}

		void Picker_ItemRecurringSelected (object sender, EventArgs e)
		{
			var selectedItem = (sender as Picker).SelectedItem;
			if (selectedItem != null)
				MessagingCenter.Send<object> (selectedItem, "Recurring");
		}

		async void btnCapNhat_Clicked (object sender, EventArgs e)
		{
			// Shrinking to 95% and back takes 50 ms each way; awaiting keeps the two steps in
			// order.
			await btnCapNhat.ScaleTo (0.95, 50, Easing.CubicOut);
			await btnCapNhat.ScaleTo (1, 50, Easing.CubicIn);
		}
	}
}
