/*
 * Builds the row template for a list of attached files: a paperclip icon, a thin divider and an
 * underlined, italic file name. Each row binds its text to the item's FileName. Tapping the name
 * runs the TapTinDinhKiem command found on the binding context of the page element named "list",
 * and passes the row's item to it.
 */
using Xamarin.Forms;
using CyviRo.Services;
using CyviRo.Models;
using Syncfusion.SfProgressBar.XForms;
using Plugin.FirebasePushNotification;
using Acr.UserDialogs;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    public partial class ChiTietVanBan_ChiDaoView : ContentPage
    {
        private DataTemplate CreateTapTinDinhKemTemplate()
        {
            // The factory lambda runs once for each row the list creates, so every row gets its
            // own grid, labels and tap recognizer.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // Column 0 is fixed at 30 units for the icon, column 1 sizes to the 1-unit
                // divider, and column 2 takes the remaining width for the file name.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var icon = new Label
                {
                    Text = "attach_file",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 24
                };
                // Dynamic resources make the icon's font and colour follow the page's resource
                // dictionary when those entries change at runtime.
                icon.SetDynamicResource(Label.FontFamilyProperty, "MaterialIcons");
                icon.SetDynamicResource(Label.TextColorProperty, "ColorPrimary");
                // No column is set, so the icon stays in column 0.
                grid.Children.Add(icon);

                var separator = new BoxView
                {
                    WidthRequest = 1,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#DDDDDD")
                };
                Grid.SetColumn(separator, 1);
                grid.Children.Add(separator);

                var fileName = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(fileName, 2);
                fileName.SetDynamicResource(VisualElement.StyleProperty, "LabelNormal");
                fileName.TextDecorations = TextDecorations.Underline;
                fileName.FontAttributes = FontAttributes.Italic;
                fileName.SetBinding(Label.TextProperty, "FileName");

                var tap = new TapGestureRecognizer();
                // The row's own binding context is the file item, so the command is read from the
                // binding context of the element named "list". That element is looked up again
                // each time a row is built.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.TapTinDinhKiem", source: this.FindByName<Element>("list")));
                // The "." path passes the whole row item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                fileName.GestureRecognizers.Add(tap);
                grid.Children.Add(fileName);

                return grid;
            });
        }
    }
}
