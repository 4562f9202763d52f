/*
 * Builds in code the item template for a list of file attachments. Each item becomes a grid
 * holding an icon, a thin divider and an underlined file name that runs a command when tapped.
 * Fonts, colors and styles come from FindResource, which checks the page's resources before the
 * application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfCalendar.XForms;
using CyviRo.Services;
using Xamarin.Essentials;
namespace CyviRo.Views.TimKiem
{
    public partial class TimKiemView : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// A page-level entry shadows an application-level entry with the same key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Xamarin.Forms.Application.Current.Resources[key];
        }

        private Xamarin.Forms.DataTemplate CreateFileAttachmentTemplate()
        {
            // The factory runs once for each displayed item, so every item gets its own grid,
            // labels and tap recognizer.
            return new Xamarin.Forms.DataTemplate(() =>
            {
                var grid = new Xamarin.Forms.Grid
                {
                    Margin = new Xamarin.Forms.Thickness(10, 0, 0, 0)
                };
                // Column 0 is fixed at 30 units for the icon, column 1 fits the 1-unit divider,
                // and column 2 takes the remaining width.
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(30) });
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Auto });
                grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Star });

                var icon = new Xamarin.Forms.Label
                {
                    Text = "attach_file",
                    FontFamily = (Xamarin.Forms.OnPlatform<string>)FindResource("MaterialIcons"),
                    TextColor = (Xamarin.Forms.Color)FindResource("ColorPrimary"),
                    VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    FontSize = 24
                };
                // No column is set, so the icon stays in column 0.
                grid.Children.Add(icon);

                var divider = new Xamarin.Forms.BoxView
                {
                    WidthRequest = 1,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                    BackgroundColor = Xamarin.Forms.Color.FromHex("#DDDDDD")
                };
                Xamarin.Forms.Grid.SetColumn(divider, 1);
                grid.Children.Add(divider);

                var fileName = new Xamarin.Forms.Label
                {
                    VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    Style = (Xamarin.Forms.Style)FindResource("LabelNormal"),
                    TextDecorations = Xamarin.Forms.TextDecorations.Underline,
                    FontAttributes = Xamarin.Forms.FontAttributes.Italic
                };
                Xamarin.Forms.Grid.SetColumn(fileName, 2);
                fileName.SetBinding(Xamarin.Forms.Label.TextProperty, "FileName");

                var tap = new Xamarin.Forms.TapGestureRecognizer();
                // The item's binding context is the attachment itself, so the command is taken
                // from the list's binding context. The "." binding passes the tapped attachment as
                // the parameter.
                tap.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Xamarin.Forms.Binding("BindingContext.TapTinDinhKiem", source: list));
                tap.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new Xamarin.Forms.Binding("."));
                // Only the file name responds to taps, not the icon or divider.
                fileName.GestureRecognizers.Add(tap);
                grid.Children.Add(fileName);

                return grid;
            });
        }
    }
}
