/*
 * Builds in code the cell layout for the page's `list`. The constructor installs a DataTemplate
 * whose factory, LoadChiDaoItemTemplate, makes a fresh framed grid for each cell. That grid holds
 * labels bound to the item's properties, an attachment area whose rows come from
 * LoadFileDinhKemTemplate, and a bar of action buttons. Commands bind through `list` to its
 * BindingContext, while the item goes along as the command parameter. Styles, colors and fonts are
 * looked up through FindStaticResource, which tries the page's resources before the application's.
 */
using System;
using CyviRo.Converters;
using CyviRo.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao {
	public partial class ThongKeChiDaoListView : ContentPage {
		public ThongKeChiDaoListView () {
			InitializeComponent ();
			// InitializeComponent must run first, because it assigns the `list` field that this
			// line and every `source: list` binding use.
			list.ItemTemplate = new DataTemplate (LoadChiDaoItemTemplate);
		}

		/// <summary>
		/// Reads a resource once at build time. The page's dictionary wins. Otherwise the
		/// application dictionary's indexer is used, and it throws when the key is absent there
		/// too.
		/// </summary>
		object FindStaticResource (string key) {
			if (Resources != null && Resources.TryGetValue (key, out object value))
				return value;
			return Application.Current.Resources [key];
		}

		Span CreateTitleSpan (string text) {
			return new Span {
				Text = text,
				Style = (Style)FindStaticResource ("SpanBold")
			};
		}

		Span CreateValueSpan (string path) {
			var span = new Span ();
			span.SetBinding (Span.TextProperty, path);
			return span;
		}

		/// <summary>
		/// The stored font resource must be an OnPlatform&lt;string&gt;. Its implicit conversion
		/// then hands FontFamily the value for the running platform.
		/// </summary>
		Button CreateActionButton (int column, string icon, string fontKey, string commandPath) {
			var button = new Button {
				Margin = new Thickness (4),
				Padding = new Thickness (0),
				Text = icon,
				FontFamily = (OnPlatform<string>)FindStaticResource (fontKey),
				FontSize = 24,
				TextColor = Color.FromHex ("#757575"),
				BorderColor = Color.White,
				BorderWidth = 1,
				BackgroundColor = Color.FromHex ("#E0E0E0")
			};
			Grid.SetColumn (button, column);
			// Inside a cell the BindingContext is the item, so the command path starts from
			// `list`'s BindingContext to reach commands defined there.
			button.SetBinding (Button.CommandProperty, new Binding (commandPath, source: list));
			// "." passes the whole row item to the command.
			button.SetBinding (Button.CommandParameterProperty, ".");
			return button;
		}

		/// <summary>
		/// The grid has rows 0–7 sized Auto and row 8 fixed at 45 for the action bar. Row 6 gets no
		/// child.
		/// </summary>
		object LoadChiDaoItemTemplate () {
			var grid = new Grid { RowSpacing = 5 };
			for (int i = 0; i < 8; i++)
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (45) });

			var soVanBan = new Label { Margin = new Thickness (10, 5, 10, 0) };
			// The effect's command binds through `list`, and its parameter is the item's SoDen
			// value rather than the whole item.
			soVanBan.SetBinding (TappedAndLongTappedEffect.CommandProperty, new Binding ("BindingContext.ClickOpenModalCopy", source: list));
			soVanBan.SetBinding (TappedAndLongTappedEffect.CommandParameterProperty, "SoDen");
			var soVanBanTitle = CreateTitleSpan ("Số văn bản: ");
			soVanBanTitle.TextColor = (Color)FindStaticResource ("ColorRed");
			var soDen = CreateValueSpan ("SoDen");
			soDen.TextColor = (Color)FindStaticResource ("ColorRed");
			var ngayDen = new Span { TextColor = (Color)FindStaticResource ("ColorRed") };
			// The space after the colon is part of the custom date format. A date of 5 March 2021
			// therefore renders as " -  05/03/2021", with two spaces.
			ngayDen.SetBinding (Span.TextProperty, "NgayDen", stringFormat: " - {0: dd/MM/yyyy}");
			var soVanBanText = new FormattedString ();
			soVanBanText.Spans.Add (soVanBanTitle);
			soVanBanText.Spans.Add (soDen);
			soVanBanText.Spans.Add (ngayDen);
			soVanBan.FormattedText = soVanBanText;
			// Attaching the effect is what lets the command and parameter bound above take part in
			// tap handling.
			soVanBan.Effects.Add (new TappedAndLongTappedEffect ());
			grid.Children.Add (soVanBan);

			var trichYeu = new Label { Margin = new Thickness (10, 0) };
			Grid.SetRow (trichYeu, 1);
			var trichYeuText = new FormattedString ();
			trichYeuText.Spans.Add (CreateTitleSpan ("Trích yếu: "));
			trichYeuText.Spans.Add (CreateValueSpan ("NoiDung"));
			trichYeu.FormattedText = trichYeuText;
			trichYeu.Effects.Add (new TappedAndLongTappedEffect ());
			grid.Children.Add (trichYeu);

			var noiPhatHanh = new Label { Margin = new Thickness (10, 0) };
			// Row visibility is driven by NoiPhatHanh through CheckNullConverter. The same pattern
			// repeats for ButPhe, HanXuLy and TrangThai.
			noiPhatHanh.SetBinding (VisualElement.IsVisibleProperty, "NoiPhatHanh", converter: new CheckNullConverter ());
			Grid.SetRow (noiPhatHanh, 2);
			var noiPhatHanhText = new FormattedString ();
			noiPhatHanhText.Spans.Add (CreateTitleSpan ("Nơi phát hành: "));
			noiPhatHanhText.Spans.Add (CreateValueSpan ("NoiPhatHanh"));
			noiPhatHanh.FormattedText = noiPhatHanhText;
			noiPhatHanh.Effects.Add (new TappedAndLongTappedEffect ());
			grid.Children.Add (noiPhatHanh);

			var butPhe = new Label { Margin = new Thickness (10, 0) };
			butPhe.SetBinding (VisualElement.IsVisibleProperty, "ButPhe", converter: new CheckNullConverter ());
			Grid.SetRow (butPhe, 3);
			var butPheText = new FormattedString ();
			butPheText.Spans.Add (CreateTitleSpan ("Bút phê: "));
			butPheText.Spans.Add (CreateValueSpan ("ButPhe"));
			butPhe.FormattedText = butPheText;
			butPhe.Effects.Add (new TappedAndLongTappedEffect ());
			grid.Children.Add (butPhe);

			var hanXuLy = new Label { Margin = new Thickness (10, 0) };
			hanXuLy.SetBinding (VisualElement.IsVisibleProperty, "HanXuLy", converter: new CheckNullConverter ());
			Grid.SetRow (hanXuLy, 4);
			var hanXuLyValue = new Span ();
			hanXuLyValue.SetBinding (Span.TextProperty, "HanXuLy", stringFormat: "{0: dd/MM/yyyy}");
			// Unlike the other colors, which are copied once, this span tracks later replacements
			// of the ColorRed resource.
			hanXuLyValue.SetDynamicResource (Span.TextColorProperty, "ColorRed");
			var hanXuLyText = new FormattedString ();
			hanXuLyText.Spans.Add (CreateTitleSpan ("Hạn xử lý: "));
			hanXuLyText.Spans.Add (hanXuLyValue);
			hanXuLy.FormattedText = hanXuLyText;
			hanXuLy.Effects.Add (new TappedAndLongTappedEffect ());
			grid.Children.Add (hanXuLy);

			var trangThai = new Label { Margin = new Thickness (10, 0) };
			trangThai.SetBinding (VisualElement.IsVisibleProperty, "TrangThai", converter: new CheckNullConverter ());
			Grid.SetRow (trangThai, 5);
			var trangThaiText = new FormattedString ();
			trangThaiText.Spans.Add (CreateTitleSpan ("Tình trạng: "));
			trangThaiText.Spans.Add (CreateValueSpan ("TrangThai"));
			trangThai.FormattedText = trangThaiText;
			grid.Children.Add (trangThai);

			var fileDinhKem = new StackLayout {
				Margin = new Thickness (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex ("#EEEEEE")
			};
			// BindableLayout adds one child per element of Lst_FileDinhKem, each built by
			// LoadFileDinhKemTemplate with that element as its BindingContext.
			fileDinhKem.SetBinding (BindableLayout.ItemsSourceProperty, "Lst_FileDinhKem");
			Grid.SetRow (fileDinhKem, 7);
			BindableLayout.SetItemTemplate (fileDinhKem, new DataTemplate (LoadFileDinhKemTemplate));
			grid.Children.Add (fileDinhKem);

			var actionFrame = new Frame {
				HasShadow = false,
				CornerRadius = 0,
				Padding = new Thickness (0),
				BackgroundColor = Color.FromHex ("#81C784")
			};
			Grid.SetRow (actionFrame, 8);
			var actionGrid = new Grid { RowSpacing = 0 };
			// The star column absorbs the spare width, so the five 45-wide columns (1–5) sit flush
			// right and hold one button each.
			actionGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			for (int i = 0; i < 5; i++)
				actionGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (45) });

			var btnKetThuc = CreateActionButton (1, "\uE5CA", "MaterialIcons", "BindingContext.goXuLyKetThuc");
			btnKetThuc.WidthRequest = 45;
			btnKetThuc.VerticalOptions = LayoutOptions.FillAndExpand;
			actionGrid.Children.Add (btnKetThuc);

			var btnCapNhat = CreateActionButton (2, "\uE254", "MaterialIcons", "BindingContext.goNhapNoiDungXL");
			btnCapNhat.WidthRequest = 45;
			btnCapNhat.VerticalOptions = LayoutOptions.FillAndExpand;
			actionGrid.Children.Add (btnCapNhat);

			var btnXuLy = CreateActionButton (3, "\uF378", "IonIcons", "BindingContext.goChuyenVanBan");
			btnXuLy.WidthRequest = 45;
			btnXuLy.VerticalOptions = LayoutOptions.FillAndExpand;
			actionGrid.Children.Add (btnXuLy);

			var btnChat = CreateActionButton (4, "\uF2B6", "IonIcons", "BindingContext.GoChat");
			// The last two buttons set no WidthRequest; their fixed 45-wide columns still bound
			// them.
			btnChat.VerticalOptions = LayoutOptions.FillAndExpand;
			actionGrid.Children.Add (btnChat);

			var btnChiTiet = CreateActionButton (5, "description", "MaterialIcons", "BindingContext.GoChiTiet");
			actionGrid.Children.Add (btnChiTiet);

			actionFrame.Content = actionGrid;
			grid.Children.Add (actionFrame);

			// BoxStyle is read from resources here, while the grid is wrapped in a Frame and then
			// a ViewCell for the list.
			var frame = new Frame {
				Style = (Style)FindStaticResource ("BoxStyle"),
				Content = grid
			};
			return new ViewCell { View = frame };
		}

		/// <summary>
		/// One attachment row: icon, divider and the underlined file name, whose tap opens the file
		/// through the page's TapTinDinhKiem.
		/// </summary>
		object LoadFileDinhKemTemplate () {
			// Three columns: a fixed 30-wide icon column, an Auto column that takes the 1-wide
			// divider, and a star column holding the file name.
			var grid = new Grid { Margin = new Thickness (10, 0, 0, 0) };
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (30) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			grid.Children.Add (new Label {
				FontSize = 24,
				FontFamily = (OnPlatform<string>)FindStaticResource ("MaterialIcons"),
				Text = "attach_file",
				TextColor = (Color)FindStaticResource ("ColorPrimary"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			});

			var divider = new BoxView { VerticalOptions = LayoutOptions.FillAndExpand, WidthRequest = 1, BackgroundColor = Color.FromHex ("#DDDDDD") };
			Grid.SetColumn (divider, 1);
			grid.Children.Add (divider);

			var fileName = new Label {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)FindStaticResource ("LabelNormal"),
				TextDecorations = TextDecorations.Underline,
				FontAttributes = FontAttributes.Italic
			};
			Grid.SetColumn (fileName, 2);
			fileName.SetBinding (Label.TextProperty, "FileName");
			var tap = new TapGestureRecognizer ();
			// Here the BindingContext is one attachment element. The command therefore comes from
			// `list`'s BindingContext, and "." passes that attachment element as the parameter.
			tap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.TapTinDinhKiem", source: list));
			tap.SetBinding (TapGestureRecognizer.CommandParameterProperty, ".");
			fileName.GestureRecognizers.Add (tap);
			grid.Children.Add (fileName);
			return grid;
		}
	}
}
