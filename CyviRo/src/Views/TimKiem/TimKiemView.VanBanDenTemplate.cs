/*
 * Builds in code the cell for one incoming-document row of the search results: a grid of captioned
 * lines, an attachment list and an action bar, wrapped in a styled Frame inside a ViewCell.
 * LoadDataTemplate lays out the fixed parts and calls CreateRow for each plain caption-and-value
 * line. Both methods read colors, styles and fonts from root and take their commands from the
 * BindingContext of root.list, so root must be set before any row loads. Values bind by property
 * name to the row's own item.
 */
using CyviRo.Converters;
using CyviRo.Effects;
using Xamarin.Forms;

namespace CyviRo.Views.TimKiem
{
    public partial class TimKiemView : ContentPage
    {
        /// <summary>
        /// Loader of the incoming-document rows (DataTemplate.LoadTemplate of list): the row of
        /// TimKiemView.xaml, built in code. The commands come from the view model through list.
        /// Its "Bút phê" line shows only for rows without a method, and the search sets method on
        /// every row, so that line is left out.
        /// </summary>
        private sealed class VanBanDenTemplate
        {
            internal object[] parentValues;

            /// <summary>
            /// The page that every resource lookup and command binding goes through;
            /// LoadDataTemplate dereferences it while building the first label, so it has to be
            /// assigned before the first row is built.
            /// </summary>
            internal TimKiemView root;

            internal object LoadDataTemplate()
            {
                var grid = new Grid { RowSpacing = 5 };
                // Eight auto-height rows hold the text lines and the attachments, then a fixed
                // 45-unit row holds the action bar, matching the bar's 45-wide button columns.
                for (int i = 0; i < 8; i++)
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

                // Số văn bản - ngày văn bản
                var soVanBanLabel = new Label { Margin = new Thickness(10, 5, 10, 0) };
                // The command is read from the list's BindingContext, not from the row item, so a
                // tap on any row reaches the same view-model command, with that row's SoVanBan as
                // the parameter.
                soVanBanLabel.SetBinding(TappedAndLongTappedEffect.CommandProperty, new Binding("BindingContext.ClickOpenModalCopy", source: root.list));
                soVanBanLabel.SetBinding(TappedAndLongTappedEffect.CommandParameterProperty, new Binding("SoVanBan"));
                var soVanBanText = new FormattedString();
                soVanBanText.Spans.Add(new Span { Text = "Số văn bản: ", TextColor = (Color)root.FindResource("ColorRed"), Style = (Style)root.FindResource("SpanBold") });
                var soVanBanSpan = new Span { TextColor = (Color)root.FindResource("ColorRed") };
                soVanBanSpan.SetBinding(Span.TextProperty, new Binding("SoVanBan"));
                soVanBanText.Spans.Add(soVanBanSpan);
                var ngayVanBanSpan = new Span { TextColor = (Color)root.FindResource("ColorRed") };
                ngayVanBanSpan.SetBinding(Span.TextProperty, new Binding("NgayVanBan", stringFormat: " - {0: dd/MM/yyyy}"));
                soVanBanText.Spans.Add(ngayVanBanSpan);
                soVanBanLabel.FormattedText = soVanBanText;
                soVanBanLabel.Effects.Add(new TappedAndLongTappedEffect());
                // No row is set on this label, so it stays in grid row 0.
                grid.Children.Add(soVanBanLabel);

                // Trích yếu always shows; the other three lines hide when their value is missing.
                // Rows 3 and 6 get no child in this template.
                grid.Children.Add(CreateRow(1, "Trích yếu: ", "TrichYeu", null, false));
                grid.Children.Add(CreateRow(2, "Nơi phát hành: ", "TenNoiPhatHanhApp", null, true));
                grid.Children.Add(CreateRow(4, "Hạn xử lý: ", "HanXuLy", (Color)root.FindResource("ColorRed"), true));
                grid.Children.Add(CreateRow(5, "Tình trạng: ", "TrangThai", Color.Blue, true));

                // File đính kèm
                var fileDinhKemLayout = new StackLayout
                {
                    Margin = new Thickness(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#EEEEEE")
                };
                fileDinhKemLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Lst_FileDinhKem"));
                // CreateFileDinhKemView builds a fresh view for each item of Lst_FileDinhKem.
                BindableLayout.SetItemTemplate(fileDinhKemLayout, new DataTemplate(root.CreateFileDinhKemView));
                Grid.SetRow(fileDinhKemLayout, 7);
                grid.Children.Add(fileDinhKemLayout);

                // Thanh chức năng
                var actionFrame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 0,
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromHex("#81C784")
                };
                Grid.SetRow(actionFrame, 8);
                var actionGrid = new Grid { RowSpacing = 0 };
                // One star column takes the free width and three 45-wide columns follow; only
                // column 3 gets a button, so it sits at the right edge.
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
                var chiTietButton = new Button
                {
                    Margin = new Thickness(4),
                    Padding = new Thickness(0),
                    Text = "description",
                    FontFamily = (OnPlatform<string>)root.FindResource("MaterialIcons"),
                    FontSize = 24,
                    TextColor = Color.FromHex("#757575"),
                    BorderColor = Color.White,
                    BorderWidth = 1,
                    BackgroundColor = Color.FromHex("#E0E0E0")
                };
                Grid.SetColumn(chiTietButton, 3);
                chiTietButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoChiTiet", source: root.list));
                // The binding path "." passes the whole row item, not one of its fields, to
                // GoChiTiet.
                chiTietButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                actionGrid.Children.Add(chiTietButton);
                actionFrame.Content = actionGrid;
                grid.Children.Add(actionFrame);

                // The list's DataTemplate gets a ViewCell back; the Frame around the grid takes
                // its look from the BoxStyle resource.
                return new ViewCell { View = new Frame { Style = (Style)root.FindResource("BoxStyle"), Content = grid } };
            }

            /// <summary>
            /// A "caption: value" line in the given row; when hideEmpty, it shows only while the
            /// value is there.
            /// </summary>
            private Label CreateRow(int row, string caption, string path, Color? valueColor, bool hideEmpty)
            {
                var label = new Label { Margin = new Thickness(10, 0) };
                Grid.SetRow(label, row);
                // Visibility binds to the same path as the value text, through CheckNullConverter,
                // so both follow one property.
                if (hideEmpty)
                    label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: new CheckNullConverter()));
                var text = new FormattedString();
                text.Spans.Add(new Span { Text = caption, Style = (Style)root.FindResource("SpanBold") });
                var valueSpan = new Span();
                // With null, the value span keeps its default color; Hạn xử lý passes the red
                // resource and Tình trạng passes blue.
                if (valueColor != null)
                    valueSpan.TextColor = valueColor.Value;
                valueSpan.SetBinding(Span.TextProperty, new Binding(path));
                text.Spans.Add(valueSpan);
                label.FormattedText = text;
                // Each line gets the same effect as the number label, but no command is bound to
                // it here.
                label.Effects.Add(new TappedAndLongTappedEffect());
                return label;
            }
        }
    }
}
