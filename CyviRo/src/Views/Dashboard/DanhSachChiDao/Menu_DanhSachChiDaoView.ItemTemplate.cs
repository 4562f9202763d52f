/*
 * Builds in code the list-row view for one directive: a styled Frame around a nine-row Grid whose
 * labels, attachment list and status bar are bound to properties of the row's item. Text bindings
 * resolve against the item, but the command bindings set Source to list, so the commands come from
 * list's BindingContext while the item, or one of its fields, is passed as the parameter. Styles,
 * colours and fonts are fetched through FindResource, which looks in the page's resources first
 * and then the application's. BuildFileDinhKemViewCell supplies the nested template for the
 * attachment rows.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    public partial class Menu_DanhSachChiDaoView : ContentPage
    {
        // Item template cell of the directive list
        private ViewCell BuildItemTemplateViewCell()
        {
            // The cell's View is assigned only at the end, once the whole Frame and Grid tree has
            // been built.
            var viewCell = new ViewCell();

            var grid = new Grid { RowSpacing = 5 };
            // Rows 0 to 7 size to their content, so a row whose label is hidden shrinks to zero
            // height. Row 8 is fixed at 45 so the status bar lines up with its 45-wide button
            // columns, giving square button cells.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            // Row 0: VanBanLienKet
            var label0 = new Label { Margin = new Thickness(10, 5, 10, 0) };
            // With Source = list, the path "BindingContext.ClickOpenModalCopy" resolves against
            // list rather than the row item, while the parameter on the next line binds against
            // the item itself.
            label0.SetBinding(CyviRo.Effects.TappedAndLongTappedEffect.CommandProperty, new Binding("BindingContext.ClickOpenModalCopy") { Source = list });
            label0.SetBinding(CyviRo.Effects.TappedAndLongTappedEffect.CommandParameterProperty, new Binding("VanBanLienKet"));

            var span1 = new Span();
            span1.SetBinding(Span.TextProperty, new Binding("VanBanLienKet"));
            // The cast unboxes the resource, so ColorRed must exist as a Color; a missing key
            // returns null and the cast throws. The colour is read once here, unlike the dynamic
            // resource used for HanXuLy.
            span1.TextColor = (Color)FindResource("ColorRed");

            // With "as Style", a missing SpanBold key gives null, and the span simply keeps its
            // default look instead of throwing.
            span1.Style = FindResource("SpanBold") as Style;

            var formattedString0 = new FormattedString();
            formattedString0.Spans.Add(span1);

            // Setting FormattedTextProperty replaces any plain Text, so only the spans are shown.
            label0.SetValue(Label.FormattedTextProperty, formattedString0);
            var tap0 = new CyviRo.Effects.TappedAndLongTappedEffect();
            label0.Effects.Add(tap0);
            grid.Children.Add(label0);

            // Row 1: Noi dung
            var label1 = new Label { Margin = new Thickness(10, 0) };
            // label0 never calls SetRow, so it sits in row 0 by default; every other child places
            // itself explicitly.
            Grid.SetRow(label1, 1);
            var spanTitle = new Span { Text = "Nội dung: " };
            spanTitle.Style = FindResource("SpanBold") as Style;
            var spanDesc = new Span();
            spanDesc.SetBinding(Span.TextProperty, new Binding("NoiDungCongViec"));

            var formattedString1 = new FormattedString();
            formattedString1.Spans.Add(spanTitle);
            formattedString1.Spans.Add(spanDesc);

            label1.SetValue(Label.FormattedTextProperty, formattedString1);
            var tap1 = new CyviRo.Effects.TappedAndLongTappedEffect();
            label1.Effects.Add(tap1);
            grid.Children.Add(label1);

            // Row 2: TenNoiPhatHanhApp
            var label2 = new Label { Margin = new Thickness(10, 0) };
            
            // Visibility comes from CheckNullConverter applied to the same property the label
            // displays, so the "Nơi phát hành" caption is shown or hidden together with its value.
            label2.SetBinding(Label.IsVisibleProperty, new Binding("TenNoiPhatHanhApp", converter: new CyviRo.Converters.CheckNullConverter()));
            Grid.SetRow(label2, 2);
            
            var spanTitle2 = new Span { Text = "Nơi phát hành: " };
            spanTitle2.Style = FindResource("SpanBold") as Style;
            var spanDesc2 = new Span();
            spanDesc2.SetBinding(Span.TextProperty, new Binding("TenNoiPhatHanhApp"));

            var formattedString2 = new FormattedString();
            formattedString2.Spans.Add(spanTitle2);
            formattedString2.Spans.Add(spanDesc2);

            label2.SetValue(Label.FormattedTextProperty, formattedString2);
            var tap2 = new CyviRo.Effects.TappedAndLongTappedEffect();
            label2.Effects.Add(tap2);
            grid.Children.Add(label2);

            // Row 3: HanXuLy
            var label3 = new Label { Margin = new Thickness(10, 0) };
            
            label3.SetBinding(Label.IsVisibleProperty, new Binding("HanXuLy", converter: new CyviRo.Converters.CheckNullConverter()));
            Grid.SetRow(label3, 3);
            
            var spanTitle3 = new Span { Text = "Hạn xử lý: " };
            spanTitle3.Style = FindResource("SpanBold") as Style;
            var spanDesc3 = new Span();
            spanDesc3.SetBinding(Span.TextProperty, new Binding("HanXuLy"));
            // SetDynamicResource keeps the span tied to the ColorRed key, so later changes to that
            // resource are picked up, whereas span1 keeps the value it read once.
            spanDesc3.SetDynamicResource(Span.TextColorProperty, "ColorRed");

            var formattedString3 = new FormattedString();
            formattedString3.Spans.Add(spanTitle3);
            formattedString3.Spans.Add(spanDesc3);

            label3.SetValue(Label.FormattedTextProperty, formattedString3);
            var tap3 = new CyviRo.Effects.TappedAndLongTappedEffect();
            label3.Effects.Add(tap3);
            grid.Children.Add(label3);

            // Row 4: TenNguoiChiDao
            var label4 = new Label { Margin = new Thickness(10, 0) };
            label4.SetBinding(Label.IsVisibleProperty, new Binding("TenNguoiChiDao", converter: new CyviRo.Converters.CheckNullConverter()));
            Grid.SetRow(label4, 4);

            var spanTitle4 = new Span { Text = "Người chỉ đạo: " };
            spanTitle4.Style = FindResource("SpanBold") as Style;
            var spanDesc4 = new Span();
            spanDesc4.SetBinding(Span.TextProperty, new Binding("TenNguoiChiDao"));

            var formattedString4 = new FormattedString();
            formattedString4.Spans.Add(spanTitle4);
            formattedString4.Spans.Add(spanDesc4);

            label4.SetValue(Label.FormattedTextProperty, formattedString4);
            var tap4 = new CyviRo.Effects.TappedAndLongTappedEffect();
            label4.Effects.Add(tap4);
            grid.Children.Add(label4);

            // Row 5: TenDonViThucHien
            var label5 = new Label { Margin = new Thickness(10, 0) };
            label5.SetBinding(Label.IsVisibleProperty, new Binding("TenDonViThucHien", converter: new CyviRo.Converters.CheckNullConverter()));
            Grid.SetRow(label5, 5);

            var spanTitle5 = new Span { Text = "Đơn vị thực hiện: " };
            spanTitle5.Style = FindResource("SpanBold") as Style;
            var spanDesc5 = new Span();
            spanDesc5.SetBinding(Span.TextProperty, new Binding("TenDonViThucHien"));

            var formattedString5 = new FormattedString();
            formattedString5.Spans.Add(spanTitle5);
            formattedString5.Spans.Add(spanDesc5);

            label5.SetValue(Label.FormattedTextProperty, formattedString5);
            var tap5 = new CyviRo.Effects.TappedAndLongTappedEffect();
            label5.Effects.Add(tap5);
            grid.Children.Add(label5);

            // Row 7: Lst_FileDinhKem
            var stackLayout = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = new Color(0.9333333373069763, 0.9333333373069763, 0.9333333373069763, 1.0)
            };
            stackLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Lst_FileDinhKem"));
            Grid.SetRow(stackLayout, 7);
            // ItemTemplate
            var attachmentTemplate = new DataTemplate(BuildFileDinhKemViewCell);
            stackLayout.SetValue(BindableLayout.ItemTemplateProperty, attachmentTemplate);
            grid.Children.Add(stackLayout);

            // Row 8: TenTinhTrang
            var statusFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 0,
                HasShadow = false,
                BackgroundColor = new Color(0.5058823823928833, 0.7803921699523926, 0.5176470875740051, 1.0)
            };
            Grid.SetRow(statusFrame, 8);

            // The star column takes whatever width is left after three 45-unit columns. For
            // example, 335 units of width leave 200 for the status text. Column 1 receives no
            // child here, so the status text sits in column 0 and the buttons in columns 2 and 3.
            var group = new Grid
            {
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(45) },
                    new ColumnDefinition { Width = new GridLength(45) },
                    new ColumnDefinition { Width = new GridLength(45) }
                }
            };

            var txt = new Label
            {
                Margin = new Thickness(10, 0),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var txtSpan = new Span();
            txtSpan.SetBinding(Span.TextProperty, new Binding("TenTinhTrang"));
            // The colour is set locally on the span, so it takes precedence over any TextColor
            // that SpanBold may set.
            txtSpan.SetValue(Span.TextColorProperty, Color.White);
            txtSpan.Style = FindResource("SpanBold") as Style;
            txt.SetValue(Label.FormattedTextProperty, new FormattedString { Spans = { txtSpan } });
            group.Children.Add(txt);

            // The text is a glyph name from the MaterialIcons font. The FontFamily cast needs that
            // resource to be an OnPlatform<string>; a missing key yields null, while a resource of
            // another type throws. With a 4-unit margin, the button occupies a 37 by 37 square
            // inside its 45 by 45 cell.
            var del = new Button
            {
                Text = "delete_forever",
                FontFamily = (OnPlatform<string>)FindResource("MaterialIcons"),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("24"),
                TextColor = new Color(0.4588235318660736, 0.4588235318660736, 0.4588235318660736, 1.0),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = new Color(0.8784313797950745, 0.8784313797950745, 0.8784313797950745, 1.0),
                Padding = new Thickness(0),
                Margin = new Thickness(4)
            };
            Grid.SetColumn(del, 2);
            // The delete command comes from list's BindingContext, just as the copy command does
            // for row 0.
            del.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoDelete") { Source = list });
            // The path "." passes the whole row item as the command parameter, not a single field.
            del.SetBinding(Button.CommandParameterProperty, new Binding("."));
            group.Children.Add(del);

            var view = new Button
            {
                Text = "description",
                FontFamily = (OnPlatform<string>)FindResource("MaterialIcons"),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("24"),
                TextColor = new Color(0.4588235318660736, 0.4588235318660736, 0.4588235318660736, 1.0),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = new Color(0.8784313797950745, 0.8784313797950745, 0.8784313797950745, 1.0),
                Padding = new Thickness(0),
                Margin = new Thickness(4)
            };
            Grid.SetColumn(view, 3);
            // This button differs from the delete one only in its glyph, its column and the
            // GoChiTiet command it binds.
            view.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoChiTiet") { Source = list });
            view.SetBinding(Button.CommandParameterProperty, new Binding("."));
            group.Children.Add(view);

            statusFrame.Content = group;
            grid.Children.Add(statusFrame);

            // The outer Frame takes its look from BoxStyle; if that key is missing, FindResource
            // returns null and the Frame keeps its defaults.
            var paddingFrame = new Frame();
            paddingFrame.Style = FindResource("BoxStyle") as Style;
            paddingFrame.Content = grid;

            viewCell.View = paddingFrame;

            return viewCell;
        }

        // Item template of the attachment rows inside a directive card
        private object BuildFileDinhKemViewCell()
        {
            // The DataTemplate calls this factory once for each attachment. It gives the loader
            // this page as root, and both list and this page as parent values.
            return new FileDinhKemTemplate.Loader { root = this, parentValues = new object[] { list, this } }.LoadDataTemplate();
        }

        /// <summary>
        /// Page-level resources are checked first, so a key defined on both the page and the
        /// application resolves to the page's value.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Null means the key was not found at either level. Callers that use "as Style"
            // tolerate it, but the value-type casts throw.
            return null;
        }
    }
}
