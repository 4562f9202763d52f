/*
 * Builds in code the row template for a list of attachments: a grid with a paperclip icon, a thin
 * divider and an underlined file name bound to each item's FileName. Fonts, colors and styles are
 * looked up in the page's resources first, then in the application's. Tapping the name runs a
 * command taken from the list's binding context, with the tapped item as its parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
    public partial class DanhSachVanBanView : ContentPage
    {
		private object FindResource(string key)
		{
			// Page-level entries win over application-wide ones with the same key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// The font families are OnPlatform values in App.xaml: the one for this platform.
			var found = Application.Current.Resources[key];
			return found is OnPlatform<string> font ? (string)font : found;
		}

		private DataTemplate CreateAttachmentItemTemplate()
		{
			return new DataTemplate(() =>
			{
				// Column widths: 30 units for the icon, Auto to fit the 1-unit divider, and Star
				// for the file name in the remaining width.
				var grid = new Grid
				{
					Margin = new Thickness(10, 0, 0, 0),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(30) },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};

				var icon = new Label
				{
					Text = "attach_file",
					FontFamily = (string)FindResource("MaterialIcons"),
					TextColor = (Color)FindResource("ColorPrimary"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					FontSize = 24
				};
				// With no column set, the icon sits in column 0.
				grid.Children.Add(icon);

				var divider = new BoxView
				{
					WidthRequest = 1,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.FromHex("#DDDDDD")
				};
				Grid.SetColumn(divider, 1);
				grid.Children.Add(divider);

				var fileName = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Style = (Style)FindResource("LabelNormal"),
					TextDecorations = TextDecorations.Underline,
					FontAttributes = FontAttributes.Italic
				};
				Grid.SetColumn(fileName, 2);
				fileName.SetBinding(Label.TextProperty, "FileName");

				var tap = new TapGestureRecognizer();
				// The source is the list, not the row, because each row's BindingContext is an
				// attachment item while the command lives on the list's context.
				tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapTinDinhKiem", source: list));
				// The "." path passes the whole attachment item to the command.
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				fileName.GestureRecognizers.Add(tap);
				grid.Children.Add(fileName);

				return grid;
			});
		}
	}
}
