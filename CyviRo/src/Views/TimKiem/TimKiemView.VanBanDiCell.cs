/*
 * Builds in code the list cell that shows one outgoing document on the search page. The cell is a
 * framed grid with labelled text rows, a list of attached files and a bottom action bar. Field
 * values bind to the cell's own item, while the commands bind through listVBDi's BindingContext,
 * so they reach the list's context rather than the item. Optional rows bind their visibility to
 * the same property they display, through CheckNullConverter. Colors, styles and the icon font are
 * looked up by resource key through FindResource.
 */
using System;
using CyviRo.Converters;
using CyviRo.Effects;
using CyviRo.InfiniteScrolling;
using CyviRo.ViewModels.TimKiem;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.TimKiem
{
    public partial class TimKiemView : ContentPage
    {
        private ViewCell CreateVanBanDiCell()
        {
            var grid = new Grid { RowSpacing = 5 };
            // Rows 0 to 7 size to their content. The fixed 45-unit row 8 holds the action bar,
            // matching its 45-wide button columns. Rows 5 and 6 get no child in this method.
            for (int i = 0; i < 8; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            // Số văn bản
            var soVanBanLabel = new Label { Margin = new Thickness(10, 5, 10, 0) };
            // The command path starts at listVBDi's BindingContext, not at the cell's item,
            // because the command lives on the list's context. The parameter, bound on the next
            // line, is the item's SoVanBan, while the visible number on this label comes from
            // SoPhatHanh.
            soVanBanLabel.SetBinding(TappedAndLongTappedEffect.CommandProperty, new Binding("BindingContext.ClickOpenModalCopy", source: listVBDi));
            soVanBanLabel.SetBinding(TappedAndLongTappedEffect.CommandParameterProperty, new Binding("SoVanBan"));
            var soVanBanText = new FormattedString();
            soVanBanText.Spans.Add(new Span
            {
                Text = "Số văn bản: ",
                TextColor = (Color)FindResource("ColorRed"),
                Style = (Style)FindResource("SpanBold")
            });
            // The spans are kept as separate objects so the fixed caption and the bound value can
            // be styled apart: only the caption carries SpanBold, while both use ColorRed.
            var soPhatHanhSpan = new Span { TextColor = (Color)FindResource("ColorRed") };
            soPhatHanhSpan.SetBinding(Span.TextProperty, new Binding("SoPhatHanh"));
            soVanBanText.Spans.Add(soPhatHanhSpan);
            soVanBanLabel.FormattedText = soVanBanText;
            soVanBanLabel.Effects.Add(new TappedAndLongTappedEffect());
            // No Grid.SetRow call is made for this label, so it stays in the default row 0.
            grid.Children.Add(soVanBanLabel);

            // Trích yếu
            var trichYeuLabel = new Label { Margin = new Thickness(10, 0) };
            // Grid.SetRow is an attached property, so setting it before the label is added to the
            // grid still decides the row.
            Grid.SetRow(trichYeuLabel, 1);
            var trichYeuText = new FormattedString();
            trichYeuText.Spans.Add(new Span { Text = "Trích yếu: ", Style = (Style)FindResource("SpanBold") });
            var trichYeuSpan = new Span();
            trichYeuSpan.SetBinding(Span.TextProperty, new Binding("TrichYeu"));
            trichYeuText.Spans.Add(trichYeuSpan);
            trichYeuLabel.FormattedText = trichYeuText;
            trichYeuLabel.Effects.Add(new TappedAndLongTappedEffect());
            grid.Children.Add(trichYeuLabel);

            // Đơn vị nhận
            var noiNhanLabel = new Label { Margin = new Thickness(10, 0) };
            // The visibility binding reads TenNoiNhan, the same property the span below shows,
            // through CheckNullConverter.
            noiNhanLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TenNoiNhan", converter: new CheckNullConverter()));
            Grid.SetRow(noiNhanLabel, 2);
            var noiNhanText = new FormattedString();
            noiNhanText.Spans.Add(new Span { Text = "Đơn vị nhận: ", Style = (Style)FindResource("SpanBold") });
            var noiNhanSpan = new Span();
            noiNhanSpan.SetBinding(Span.TextProperty, new Binding("TenNoiNhan"));
            noiNhanText.Spans.Add(noiNhanSpan);
            noiNhanLabel.FormattedText = noiNhanText;
            noiNhanLabel.Effects.Add(new TappedAndLongTappedEffect());
            grid.Children.Add(noiNhanLabel);

            // Người soạn
            var nguoiSoanLabel = new Label { Margin = new Thickness(10, 0) };
            nguoiSoanLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("NguoiSoan", converter: new CheckNullConverter()));
            Grid.SetRow(nguoiSoanLabel, 3);
            var nguoiSoanText = new FormattedString();
            nguoiSoanText.Spans.Add(new Span { Text = "Người soạn: ", Style = (Style)FindResource("SpanBold") });
            var nguoiSoanSpan = new Span();
            nguoiSoanSpan.SetBinding(Span.TextProperty, new Binding("NguoiSoan"));
            nguoiSoanText.Spans.Add(nguoiSoanSpan);
            var ngaySoanSpan = new Span();
            // The space after the colon belongs to the custom date format. The result is therefore
            // a dash followed by two spaces before the day, appended to the composer's name within
            // the same label.
            ngaySoanSpan.SetBinding(Span.TextProperty, new Binding("NgaySoan", stringFormat: " - {0: dd/MM/yyyy}"));
            nguoiSoanText.Spans.Add(ngaySoanSpan);
            nguoiSoanLabel.FormattedText = nguoiSoanText;
            nguoiSoanLabel.Effects.Add(new TappedAndLongTappedEffect());
            grid.Children.Add(nguoiSoanLabel);

            // Người ký
            var nguoiKyLabel = new Label { Margin = new Thickness(10, 0) };
            nguoiKyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("NguoiKy", converter: new CheckNullConverter()));
            Grid.SetRow(nguoiKyLabel, 4);
            var nguoiKyText = new FormattedString();
            nguoiKyText.Spans.Add(new Span { Text = "Người ký: ", Style = (Style)FindResource("SpanBold") });
            var nguoiKySpan = new Span();
            nguoiKySpan.SetBinding(Span.TextProperty, new Binding("NguoiKy"));
            nguoiKyText.Spans.Add(nguoiKySpan);
            nguoiKyLabel.FormattedText = nguoiKyText;
            nguoiKyLabel.Effects.Add(new TappedAndLongTappedEffect());
            grid.Children.Add(nguoiKyLabel);

            // File đính kèm
            var fileDinhKemLayout = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#EEEEEE")
            };
            // BindableLayout builds one child view per element of Lst_FileDinhKem, using the
            // template set two lines below.
            fileDinhKemLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Lst_FileDinhKem"));
            Grid.SetRow(fileDinhKemLayout, 7);
            // The DataTemplate gets a factory, so CreateFileDinhKemView is called to build each
            // file entry.
            BindableLayout.SetItemTemplate(fileDinhKemLayout, new DataTemplate(CreateFileDinhKemView));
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
            // One star column takes the leftover width, then three fixed 45-unit columns follow.
            // Only column 3 receives a button here, so the detail button sits at the far right and
            // columns 0 to 2 stay empty.
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });

            // The text is an icon name rather than a caption. How it is drawn depends on the font
            // family looked up under the MaterialIcons key.
            var chiTietButton = new Button
            {
                Margin = new Thickness(4),
                Padding = new Thickness(0),
                Text = "description",
                FontFamily = (OnPlatform<string>)FindResource("MaterialIcons"),
                FontSize = 24,
                TextColor = Color.FromHex("#757575"),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = Color.FromHex("#E0E0E0")
            };
            Grid.SetColumn(chiTietButton, 3);
            chiTietButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoChiTiet_VB_di", source: listVBDi));
            // The path "." passes the whole item of the cell as the parameter for the detail
            // command from the list's context.
            chiTietButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            actionGrid.Children.Add(chiTietButton);

            actionFrame.Content = actionGrid;
            grid.Children.Add(actionFrame);

            var frame = new Frame
            {
                Style = (Style)FindResource("BoxStyle"),
                Content = grid
            };

            // Each call builds a new, separate tree of views, and the whole grid is wrapped in a
            // frame styled by BoxStyle.
            return new ViewCell { View = frame };
        }
    }
}
