/*
 * Builds the visual cell for one item of a bound list. Each cell is a styled frame holding a
 * nine-row grid: a bold heading made from the hour and TNT_Hop values, seven labelled fields, and
 * a horizontally scrolling bar of six icon buttons. Small helpers attach the bindings. Text spans
 * and the visibility of most field rows bind to the item itself. The buttons take their commands
 * from the BindingContext of the listIso field and pass the item as the parameter, so listIso must
 * already be set when a cell is built.
 */
using Xamarin.Forms;
using CyviRo.Converters;

namespace CyviRo.Views.LichCongTac.DuyetLich
{
    public partial class DanhSachSachDuyetLichView : ContentPage
    {
        /// <summary>
        /// Each call builds a new, independent control tree. Every cell gets its own labels,
        /// bindings, converters and buttons, and shares only the application resources and the
        /// listIso command source. Grid children are added as (view, column, row), so every field
        /// sits in column 0 and row n matches its position in the list.
        /// </summary>
        private object LoadDataTemplate()
        {
            // The application resources "BoxStyle", "SpanBold" and "MaterialIcons" are looked up
            // by key on every build. A missing key makes the indexer throw, so the cell is never
            // built.
            ViewCell viewCell = new ViewCell
            {
                View = new Frame
                {
                    Style = (Style)Application.Current.Resources["BoxStyle"],
                    Content = new Grid
                    {
                        RowSpacing = 5,
                        RowDefinitions =
                        {
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                        },
                        Children =
                        {
                            // tiêu đề
                            {
                                new Label
                                {
                                    // The heading row is not wrapped in VisibleWhenNotNull, so it
                                    // always shows. Its two spans use format strings: gio = 9 and
                                    // TNT_Hop = "X" render as "9:00, X". The ":00" is literal
                                    // text, so only whole hours are displayed.
                                    Margin = new Thickness(10, 0),
                                    FormattedText = new FormattedString
                                    {
                                        Spans =
                                        {
                                            BindingSpan(new Span { Style = (Style)Application.Current.Resources["SpanBold"] }, "gio", "{0}:00"),
                                            BindingSpan(new Span { Style = (Style)Application.Current.Resources["SpanBold"] }, "TNT_Hop", ", {0}")
                                        }
                                    }
                                }, 0, 0
                            },
                            {
                                VisibleWhenNotNull(new Label
                                {
                                    Margin = new Thickness(10, 0),
                                    FormattedText = new FormattedString
                                    {
                                        Spans =
                                        {
                                            new Span { Style = (Style)Application.Current.Resources["SpanBold"], Text = "Phòng họp: " },
                                            BindingSpan(new Span { TextColor = Color.Blue }, "tenPhongHop")
                                        }
                                    }
                                }, "tenPhongHop"), 0, 1
                            },
                            {
                                new Label
                                {
                                    // Unlike the rows for phongBanDangKy, nguoiDangKy,
                                    // tenLoaiLich, noiDungCongViec, tinhTrang and tenPhongHop, the
                                    // "Người chủ trì" row has no visibility binding. Its caption
                                    // therefore stays on screen even when nguoiChuTri has no
                                    // value.
                                    Margin = new Thickness(10, 0),
                                    FormattedText = new FormattedString
                                    {
                                        Spans =
                                        {
                                            new Span { Style = (Style)Application.Current.Resources["SpanBold"], Text = "Người chủ trì: " },
                                            BindingSpan(new Span { TextColor = Color.Blue }, "nguoiChuTri")
                                        }
                                    }
                                }, 0, 2
                            },
                            {
                                VisibleWhenNotNull(new Label
                                {
                                    Margin = new Thickness(10, 0),
                                    FormattedText = new FormattedString
                                    {
                                        Spans =
                                        {
                                            new Span { Style = (Style)Application.Current.Resources["SpanBold"], Text = "Phòng ban đăng ký: " },
                                            BindingSpan(new Span { TextColor = Color.Blue }, "phongBanDangKy")
                                        }
                                    }
                                }, "phongBanDangKy"), 0, 3
                            },
                            {
                                VisibleWhenNotNull(new Label
                                {
                                    Margin = new Thickness(10, 0),
                                    FormattedText = new FormattedString
                                    {
                                        Spans =
                                        {
                                            new Span { Style = (Style)Application.Current.Resources["SpanBold"], Text = "Người đăng ký: " },
                                            BindingSpan(new Span { TextColor = Color.Blue }, "nguoiDangKy")
                                        }
                                    }
                                }, "nguoiDangKy"), 0, 4
                            },
                            {
                                VisibleWhenNotNull(new Label
                                {
                                    Margin = new Thickness(10, 0),
                                    FormattedText = new FormattedString
                                    {
                                        Spans =
                                        {
                                            new Span { Style = (Style)Application.Current.Resources["SpanBold"], Text = "Loại lịch: " },
                                            BindingSpan(new Span { TextColor = Color.Blue }, "tenLoaiLich")
                                        }
                                    }
                                }, "tenLoaiLich"), 0, 5
                            },
                            {
                                VisibleWhenNotNull(new Label
                                {
                                    Margin = new Thickness(10, 0),
                                    FormattedText = new FormattedString
                                    {
                                        Spans =
                                        {
                                            new Span { Style = (Style)Application.Current.Resources["SpanBold"], Text = "Nội dung: " },
                                            BindingSpan(new Span(), "noiDungCongViec")
                                        }
                                    }
                                }, "noiDungCongViec"), 0, 6
                            },
                            {
                                VisibleWhenNotNull(new Label
                                {
                                    Margin = new Thickness(10, 0),
                                    FormattedText = new FormattedString
                                    {
                                        Spans =
                                        {
                                            new Span { Style = (Style)Application.Current.Resources["SpanBold"], Text = "Tình trạng: " },
                                            BindingSpan(new Span { TextColor = Color.Red }, "tinhTrang")
                                        }
                                    }
                                }, "tinhTrang"), 0, 7
                            },
                            {
                                new Frame
                                {
                                    // The action bar sits in row 8. Its inner grid leaves column 0
                                    // (star width) empty and puts the six buttons in columns 1 to
                                    // 6. The horizontal ScrollView lets the row of 40-wide buttons
                                    // scroll instead of being squeezed on narrow screens. The
                                    // delete button gets margin 4 where the others get 2, which
                                    // sets it slightly apart.
                                    HasShadow = false,
                                    CornerRadius = 3,
                                    Padding = new Thickness(0),
                                    Margin = new Thickness(5),
                                    Content = new ScrollView
                                    {
                                        Orientation = ScrollOrientation.Horizontal,
                                        Content = new Grid
                                        {
                                            RowSpacing = 0,
                                            ColumnDefinitions =
                                            {
                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                            },
                                            Children =
                                            {
                                                { ActionButton("done", "BindingContext.GoDuyet", 2), 1, 0 },
                                                { ActionButton("clear", "BindingContext.GoHuyDuyet", 2), 2, 0 },
                                                // Sửa
                                                { ActionButton("edit", "BindingContext.GoSuaLich", 2), 3, 0 },
                                                { ActionButton("delete", "BindingContext.GoXoa", 4), 4, 0 },
                                                // Hủy
                                                { ActionButton("cancel", "BindingContext.GoHoanLich", 2), 5, 0 },
                                                { ActionButton("replay", "BindingContext.GoDoiLich", 2), 6, 0 }
                                            }
                                        }
                                    }
                                }, 0, 8
                            },
                        }
                    }
                }
            };

            // The cell is returned as object, so callers receive it untyped and must treat it as a
            // ViewCell themselves.
            return viewCell;
        }

        /// <summary>
        /// Attaches a Text binding to the given span and hands the same span back, so it can be
        /// written inline inside a Spans initializer. The path resolves against the cell's
        /// BindingContext, which is the list item.
        /// </summary>
        private static Span BindingSpan(Span span, string path, string stringFormat = null)
        {
            // When stringFormat is null the bound value is shown without formatting. Otherwise the
            // value is substituted into {0}, for example ", {0}" with "X" gives ", X".
            span.SetBinding(Span.TextProperty, new Binding(path, stringFormat: stringFormat));
            // Returning the argument instead of a copy means the span configured in the caller,
            // with its Style or TextColor, is the one that appears in the FormattedString.
            return span;
        }

        /// <summary>
        /// Binds the label's IsVisible to the item's value at path through a new
        /// CheckNullConverter. Callers pass the same path their value span shows, so whether a
        /// field row appears depends on that field.
        /// </summary>
        private static Label VisibleWhenNotNull(Label label, string path)
        {
            // IsVisible follows whatever the converter returns for the bound value. Each label
            // gets its own converter instance.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: new CheckNullConverter()));
            // The label is returned so the call can wrap the label expression directly inside the
            // grid's Children initializer.
            return label;
        }

        /// <summary>
        /// Instance method rather than static because it reads the listIso field as the command
        /// source. The margin sets the space around each button, which is why the delete button can
        /// be spaced differently.
        /// </summary>
        private Button ActionButton(string icon, string commandPath, double margin)
        {
            // The icon name goes into Text and is drawn with the font family from the
            // "MaterialIcons" resource. That resource must be an OnPlatform<string>, or the cast
            // throws InvalidCastException. The fixed 40×30 size with zero padding keeps all six
            // buttons the same size.
            Button button = new Button
            {
                Margin = new Thickness(margin),
                FontSize = 25,
                Padding = new Thickness(0),
                CornerRadius = 6,
                HeightRequest = 30,
                WidthRequest = 40,
                Text = icon,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.Black,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["MaterialIcons"],
                BorderWidth = 1,
                BackgroundColor = Color.Transparent,
            };
            // The command path, such as "BindingContext.GoDuyet", resolves against listIso rather
            // than against the item. The command therefore comes from listIso's BindingContext,
            // and every cell's button of one kind binds to the same command.
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: listIso));
            // "." binds the whole list item as CommandParameter, so the shared command receives
            // the entry whose button was pressed.
            button.SetBinding(Button.CommandParameterProperty, new Binding("."));
            return button;
        }
    }
}
