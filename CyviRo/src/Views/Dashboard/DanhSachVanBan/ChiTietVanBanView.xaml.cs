/*
 * Builds, in code, the item template for a list of attached files: each row shows an attach icon,
 * a thin separator and the underlined, italic file name. Tapping a name runs the TapTinDinhKiem
 * command taken from ListFile's binding context and passes it the tapped item. Fonts, colours and
 * styles are looked up on the page first, then on the application.
 */
using CyviRo.Models;
using CyviRo.ViewModels.Dashboard.DanhSachVanBan;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiTietVanBanView : ContentPage
    {
        public ChiTietVanBanView()
        {
            // InitializeComponent assigns the XAML-named elements, including ListFile, which the
            // tap binding uses as its source.
            InitializeComponent();
        }

        /// <summary>
        /// Page resources take precedence over application resources; when neither has the key, the
        /// result is null.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // The return value is ignored, so a missing key leaves value null.
            Application.Current.Resources.TryGetValue(key, out value);
            // The font families are OnPlatform values in App.xaml: the one for this platform.
            return value is OnPlatform<string> font ? (string)font : value;
        }

        private DataTemplate CreateTapTinTemplate()
        {
            // The factory runs once per row it creates, so each row gets its own grid, labels and
            // recognizer.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // A 30-wide icon column, an Auto column that shrinks to the 1-wide separator, and
                // a Star column that takes the remaining width for the name.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var icon = new Label
                {
                    Text = "attach_file",
                    FontFamily = (string)FindResource("MaterialIcons"),
                    TextColor = (Color)FindResource("ColorPrimary"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 24
                };
                grid.Children.Add(icon);

                var separator = new BoxView
                {
                    WidthRequest = 1,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#DDDDDD")
                };
                Grid.SetColumn(separator, 1);
                grid.Children.Add(separator);

                var tenFile = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)FindResource("LabelNormal"),
                    TextDecorations = TextDecorations.Underline,
                    FontAttributes = FontAttributes.Italic
                };
                Grid.SetColumn(tenFile, 2);
                tenFile.SetBinding(Label.TextProperty, "TenFile");

                var tap = new TapGestureRecognizer();
                // The row's BindingContext is the file item, so the command is read from
                // ListFile's context instead.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapTinDinhKiem", source: ListFile));
                // "." binds the whole file item as the parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tenFile.GestureRecognizers.Add(tap);
                grid.Children.Add(tenFile);

                return grid;
            });
        }
    }
}
