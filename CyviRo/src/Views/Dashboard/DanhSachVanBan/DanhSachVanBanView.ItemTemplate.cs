/*
 * Builds in code the row template of the document list: a framed grid of labelled fields, an
 * attachment strip and a green action bar. CreateField makes each caption-and-value label, and
 * AddRowButton appends one icon column per command. Commands and the outgoing flag are read from
 * the BindingContext of the list control, while each command parameter is the row itself.
 */
using CyviRo.Converters;
using CyviRo.Effects;
using Xamarin.Forms;

namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
    public partial class DanhSachVanBanView
    {
        /// <summary>
        /// One document row (LstVanBanModel): its fields (a long press copies the number), its
        /// attachments, then a bar with the status and the row's commands: detail, note, finish,
        /// forward and chat. Note, finish and forward act on a handling step, which outgoing
        /// documents do not have.
        /// </summary>
        private object LoadItemTemplate()
        {
            var cell = new ViewCell();
            var frame = new Frame { Style = (Style)FindResource("BoxStyle") };
            var grid = new Grid { RowSpacing = 5 };
            // Rows 0 to 7 size to their content and hold the seven fields and the attachments. Row
            // 8 is fixed at 45 to match the bar's 45-wide buttons.
            for (int i = 0; i < 8; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            // With a second path, the format goes on the second span: the number shows as is,
            // followed by " - " and NgayVanBan as dd/MM/yyyy. The label hides when SoVanBan is
            // null, even if the date is set.
            var soVanBan = CreateField(0, "Số văn bản: ", "SoVanBan", " - {0: dd/MM/yyyy}", "NgayVanBan");
            soVanBan.Margin = new Thickness(10, 5, 10, 0);
            // The source is the list, not the cell, because the cell's context is the row; the
            // parameter is the row's own SoVanBan text.
            soVanBan.SetBinding(TappedAndLongTappedEffect.CommandProperty, new Binding("BindingContext.ClickOpenModalCopy", source: list));
            soVanBan.SetBinding(TappedAndLongTappedEffect.CommandParameterProperty, "SoVanBan");
            grid.Children.Add(soVanBan);
            grid.Children.Add(CreateField(1, "Số phát hành: ", "SoPhatHanh", " - {0: dd/MM/yyyy}", "NgayPhatHanh"));
            var trichYeu = CreateField(2, "Trích yếu: ", "TrichYeu", null, null);
            trichYeu.SetBinding(TappedAndLongTappedEffect.CommandProperty, new Binding("BindingContext.ClickOpenModalCopy", source: list));
            trichYeu.SetBinding(TappedAndLongTappedEffect.CommandParameterProperty, "TrichYeu");
            grid.Children.Add(trichYeu);
            grid.Children.Add(CreateField(3, "Nơi phát hành: ", "TenNoiPhatHanhApp", null, null));
            grid.Children.Add(CreateField(4, "Nơi nhận: ", "TenNoiNhan", null, null));
            grid.Children.Add(CreateField(5, "Bút phê: ", "ButPhe", null, null));
            // There is no second path here, so the date format applies to HanXuLy itself.
            grid.Children.Add(CreateField(6, "Hạn xử lý: ", "HanXuLy", "{0: dd/MM/yyyy}", null));

            var files = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#EEEEEE")
            };
            Grid.SetRow(files, 7);
            // Each file in Lst_FileDinhKem becomes one child of this stack through the
            // bindable-layout template.
            files.SetBinding(BindableLayout.ItemsSourceProperty, "Lst_FileDinhKem");
            BindableLayout.SetItemTemplate(files, CreateAttachmentItemTemplate());
            grid.Children.Add(files);

            var bar = new Frame { HasShadow = false, CornerRadius = 0, Padding = new Thickness(0), BackgroundColor = Color.FromHex("#81C784") };
            Grid.SetRow(bar, 8);
            var barGrid = new Grid { RowSpacing = 0 };
            // Column 0 takes the space left over for the status. Each AddRowButton call appends a
            // 45-wide column, so the buttons line up in call order to its right.
            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var trangThai = new Label { Margin = new Thickness(10, 0), TextColor = Color.White, VerticalOptions = LayoutOptions.CenterAndExpand };
            trangThai.SetBinding(Label.TextProperty, "TrangThai");
            barGrid.Children.Add(trangThai);
            AddRowButton(barGrid, "description", "GoChiTiet", false);
            AddRowButton(barGrid, "edit", "goNhapNoiDungXL", true);
            AddRowButton(barGrid, "done", "goXuLyKetThuc", true);
            AddRowButton(barGrid, "send", "goChuyenVanBan", true);
            AddRowButton(barGrid, "chat", "GoChat", false);
            bar.Content = barGrid;
            grid.Children.Add(bar);

            frame.Content = grid;
            cell.View = frame;
            return cell;
        }

        /// <summary>
        /// A caption and a bound value (and a second value after it), hidden while the value is null.
        /// </summary>
        private Label CreateField(int row, string caption, string path, string format2, string path2)
        {
            var label = new Label { Margin = new Thickness(10, 0) };
            Grid.SetRow(label, row);
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: new CheckNullConverter()));
            var text = new FormattedString();
            text.Spans.Add(new Span { Text = caption, Style = (Style)FindResource("SpanBold") });
            var value = new Span();
            // format2 formats the first value only when there is no second path; otherwise the
            // first value stays plain and format2 formats path2.
            value.SetBinding(Span.TextProperty, new Binding(path, stringFormat: path2 == null ? format2 : null));
            text.Spans.Add(value);
            if (path2 != null)
            {
                var value2 = new Span();
                value2.SetBinding(Span.TextProperty, new Binding(path2, stringFormat: format2));
                text.Spans.Add(value2);
            }
            label.FormattedText = text;
            // Every field gets the effect, but in this template only the number and the abstract
            // are given a command to run on a press.
            label.Effects.Add(new TappedAndLongTappedEffect());
            return label;
        }

        /// <summary>
        /// A 45-wide icon button in the next column of the bar, running the list's command with the
        /// row; a handling button is hidden on the outgoing list.
        /// </summary>
        private void AddRowButton(Grid bar, string icon, string command, bool handling)
        {
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            var button = new Button
            {
                Text = icon,
                FontFamily = (string)FindResource("MaterialIcons"),
                FontSize = 24,
                TextColor = Color.FromHex("#757575"),
                BackgroundColor = Color.FromHex("#E0E0E0"),
                BorderColor = Color.White,
                BorderWidth = 1,
                Margin = new Thickness(4),
                Padding = new Thickness(0)
            };
            // Count minus one is the column just added, so the first button lands in column 1,
            // after the status column.
            Grid.SetColumn(button, bar.ColumnDefinitions.Count - 1);
            button.SetBinding(Button.CommandProperty, new Binding("BindingContext." + command, source: list));
            // The path "." passes the row object itself as the command's parameter.
            button.SetBinding(Button.CommandParameterProperty, ".");
            if (handling)
                button.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.isVanBanDi", source: list, converter: new DaoNguocBoolConverter()));
            bar.Children.Add(button);
        }
    }
}
