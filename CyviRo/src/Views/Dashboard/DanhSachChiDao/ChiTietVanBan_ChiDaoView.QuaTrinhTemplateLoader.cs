/*
 * Builds in code the ViewCell for one entry of a processing-history list. The cell is a two-column
 * grid: a narrow left column holds a vertical line with a bullet image, and the right column
 * stacks caption labels for handler, date and content, followed by a grey bindable list of
 * attached files. The file list gets its own nested template scope, whose context array is this
 * scope's context with the new template, layouts and cell placed in front. Both parentValues and
 * root must be set before LoadDataTemplate runs, because the method copies parentValues and
 * FindStyle reads root.
 */
using System;
using CyviRo.Converters;
using CyviRo.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    public partial class ChiTietVanBan_ChiDaoView
    {
        /// <summary>
        /// Scope to be used for data templates.
        /// </summary>
        private sealed partial class QuaTrinhTemplateLoader
        {
            /// <summary>
            /// Context objects from the enclosing scopes. They are copied into the file scope after
            /// five new entries, and a null array would throw at parentValues.Length.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// The page whose own Resources are searched for styles before the application's; it is
            /// also handed down to the file scope.
            /// </summary>
            internal ChiTietVanBan_ChiDaoView root;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                // Row 0 (star) holds the content and row 1 is a fixed 5-unit spacer. Column 0, 30
                // units wide, holds the line and the bullet.
                var grid = new Grid { ColumnSpacing = 0d, RowSpacing = 10d };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

                var details = new StackLayout { Spacing = 2d, Margin = new Thickness(10d, 0d) };
                Grid.SetColumn(details, 1);

                var nguoiXuLyLabel = new Label();
                // Visibility is bound through CheckNullConverter to the same property the label
                // shows.
                nguoiXuLyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("nguoiXuLy", converter: new CheckNullConverter()));
                var nguoiXuLyText = new FormattedString();
                nguoiXuLyText.Spans.Add(CreateCaptionSpan("Người xử lý: "));
                var nguoiXuLySpan = CreateBoundSpan("nguoiXuLy", null);
                nguoiXuLySpan.SetDynamicResource(Span.TextColorProperty, "ColorBlue");
                nguoiXuLyText.Spans.Add(nguoiXuLySpan);
                // With the " - {0}" format, a tenLoaiXuLy value "X" renders as " - X" right after
                // the handler name.
                var loaiXuLySpan = CreateBoundSpan("tenLoaiXuLy", " - {0}");
                loaiXuLySpan.SetDynamicResource(Span.TextColorProperty, "ColorBlue");
                nguoiXuLyText.Spans.Add(loaiXuLySpan);
                nguoiXuLyLabel.FormattedText = nguoiXuLyText;
                nguoiXuLyLabel.Effects.Add(new TappedAndLongTappedEffect());
                details.Children.Add(nguoiXuLyLabel);

                var ngayXuLyLabel = new Label();
                ngayXuLyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("lastUpdDate", converter: new CheckNullConverter()));
                var ngayXuLyText = new FormattedString();
                ngayXuLyText.Spans.Add(CreateCaptionSpan("Ngày xử lý: "));
                // The space after the colon is part of the format string, so the date is written
                // with a leading space, e.g. " 05/03/2021".
                var ngayXuLySpan = CreateBoundSpan("lastUpdDate", "{0: dd/MM/yyyy}");
                ngayXuLySpan.TextColor = Color.Red;
                ngayXuLyText.Spans.Add(ngayXuLySpan);
                ngayXuLyLabel.FormattedText = ngayXuLyText;
                ngayXuLyLabel.Effects.Add(new TappedAndLongTappedEffect());
                details.Children.Add(ngayXuLyLabel);

                var noiDungXuLyLabel = new Label();
                noiDungXuLyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("tenLoaiXuLy", converter: new CheckNullConverter()));
                var noiDungXuLyText = new FormattedString();
                noiDungXuLyText.Spans.Add(CreateCaptionSpan("Nội dung xử lý: "));
                var noiDungXuLySpan = CreateBoundSpan("noiDungXuLy", null);
                noiDungXuLySpan.SetDynamicResource(Span.TextColorProperty, "ColorBlue");
                noiDungXuLyText.Spans.Add(noiDungXuLySpan);
                noiDungXuLyText.Spans.Add(CreateBoundSpan("tenLoaiXuLy", " - {0}"));
                noiDungXuLyLabel.FormattedText = noiDungXuLyText;
                noiDungXuLyLabel.Effects.Add(new TappedAndLongTappedEffect());
                details.Children.Add(noiDungXuLyLabel);

                var listFile = new StackLayout
                {
                    Margin = new Thickness(10d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#EEEEEE")
                };
                listFile.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Lst_FileDinhKem"));
                Grid.SetRow(listFile, 4);

                var fileItemScope = new FileDinhKemTemplateLoader();
                var fileTemplate = new DataTemplate(fileItemScope.LoadDataTemplate);
                // Indexes 0 to 4 take the new objects and the parent entries shift up by five. For
                // a parent array of length 3, the new array has length 8 and the old items sit at
                // 5, 6 and 7.
                var values = new object[parentValues.Length + 5];
                Array.Copy(parentValues, 0, values, 5, parentValues.Length);
                values[0] = fileTemplate;
                values[1] = listFile;
                values[2] = details;
                values[3] = grid;
                values[4] = cell;
                fileItemScope.parentValues = values;
                fileItemScope.root = root;
                // The template is assigned only after the scope's fields are filled, so every file
                // item it builds later sees the complete context.
                BindableLayout.SetItemTemplate(listFile, fileTemplate);
                details.Children.Add(listFile);

                grid.Children.Add(details);

                var line = new BoxView
                {
                    BackgroundColor = Color.FromHex("#E4B6C3"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Fill,
                    WidthRequest = 3d
                };
                // Spanning both rows lets the line run through the spacer row as well.
                Grid.SetRowSpan(line, 2);
                Grid.SetColumn(line, 0);
                grid.Children.Add(line);

                // The bullet is added after the line and shares column 0 and row 0, so it is drawn
                // on top of the line.
                var bullet = new Image
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Source = ImageSource.FromFile("Bullet.png")
                };
                Grid.SetColumn(bullet, 0);
                grid.Children.Add(bullet);

                // Each cell gets its own name scope, so the name "ListFile" is registered once per
                // cell and does not clash between cells.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("ListFile", listFile);
                // An existing StyleId is kept and only a null one is filled with the registered
                // name.
                if (listFile.StyleId == null)
                {
                    listFile.StyleId = "ListFile";
                }

                cell.View = grid;
                return cell;
            }

            private Span CreateCaptionSpan(string text)
            {
                // This is an instance method because FindStyle needs root.
                return new Span { Text = text, Style = FindStyle("SpanBold") };
            }

            private static Span CreateBoundSpan(string path, string stringFormat)
            {
                var span = new Span();
                span.SetBinding(Span.TextProperty, new Binding(path, stringFormat: stringFormat));
                return span;
            }

            private Style FindStyle(string key)
            {
                // Resources on the page win over application resources with the same key. The cast
                // throws if the stored value is not a Style.
                if (root is VisualElement page && page.Resources != null && page.Resources.TryGetValue(key, out var pageValue))
                {
                    return (Style)pageValue;
                }
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
