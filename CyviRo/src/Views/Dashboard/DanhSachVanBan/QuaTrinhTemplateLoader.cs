/*
 * Builds in code each step cell of a document's processing timeline. A 30-wide left column holds a
 * vertical line and a bullet, and the right column holds up to three labels made by CreateLine.
 * The line spans both the star row and the 5-high bottom row, so it reaches the bottom edge of the
 * cell.
 */
using CyviRo.Converters;
using CyviRo.Effects;
using Xamarin.Forms;

namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
    public partial class ChiTietVanBanView
    {
        /// <summary>
        /// Scope of the history list's template: one Quatrinh step (handler and handling type,
        /// date, note) beside the timeline's line and bullet.
        /// </summary>
        private sealed class QuaTrinhTemplateLoader
        {
            internal object[] parentValues;
            internal ChiTietVanBanView root;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var grid = new Grid { ColumnSpacing = 0d, RowSpacing = 10d };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

                var details = new StackLayout { Spacing = 2d, Margin = new Thickness(10d, 0d) };
                Grid.SetColumn(details, 1);
                // Handler line: shown when nguoiXuLy is set, it prints the handler, then " - " and
                // tenLoaiXuLy, both in ColorBlue.
                details.Children.Add(CreateLine("nguoiXuLy", "Người xử lý: ", "nguoiXuLy", null, "ColorBlue", "tenLoaiXuLy", true));
                // There is no colour key, so the date is red, and there is no second value.
                details.Children.Add(CreateLine("lastUpdDate", "Ngày xử lý: ", "lastUpdDate", "{0: dd/MM/yyyy}", null, null, false));
                // Shown only while tenLoaiXuLy is set, though it prints noiDungXuLy. The trailing
                // tenLoaiXuLy keeps the default colour because sameColor is false.
                details.Children.Add(CreateLine("tenLoaiXuLy", "Nội dung xử lý: ", "noiDungXuLy", null, "ColorBlue", "tenLoaiXuLy", false));
                grid.Children.Add(details);

                var line = new BoxView
                {
                    BackgroundColor = Color.FromHex("#E4B6C3"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Fill,
                    WidthRequest = 3d
                };
                Grid.SetRowSpan(line, 2);
                grid.Children.Add(line);
                // Added after the line, so the bullet is drawn over it at the top of row 0, column
                // 0.
                grid.Children.Add(new Image { VerticalOptions = LayoutOptions.StartAndExpand, Source = ImageSource.FromFile("Bullet.png") });

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// A bold caption, a value, and " - " + a second value (coloured as the first when
            /// sameColor); the line is hidden while the path `visible` is null. Without a colour
            /// key the value is red.
            /// </summary>
            private Label CreateLine(string visible, string caption, string path, string format, string colorKey, string path2, bool sameColor)
            {
                var label = new Label();
                // Visibility follows its own path, which can differ from the path of the printed
                // value.
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding(visible, converter: new CheckNullConverter()));
                var text = new FormattedString();
                text.Spans.Add(new Span { Text = caption, Style = (Style)root.GetStaticResource("SpanBold") });
                var value = new Span();
                value.SetBinding(Span.TextProperty, new Binding(path, stringFormat: format));
                if (colorKey != null)
                    value.SetDynamicResource(Span.TextColorProperty, colorKey);
                else
                    value.TextColor = Color.Red;
                text.Spans.Add(value);
                if (path2 != null)
                {
                    var value2 = new Span();
                    // The second value is prefixed with " - ", so a line reads "value - second".
                    value2.SetBinding(Span.TextProperty, new Binding(path2, stringFormat: " - {0}"));
                    if (sameColor)
                        value2.SetDynamicResource(Span.TextColorProperty, colorKey);
                    text.Spans.Add(value2);
                }
                label.FormattedText = text;
                label.Effects.Add(new TappedAndLongTappedEffect());
                return label;
            }
        }
    }
}
