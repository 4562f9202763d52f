/*
 * Builds the dashboard page. After the XAML loads, it gives the reminder list an item template
 * built in code and passes five lists from the page's view model to helper methods of this partial
 * class. Each reminder row takes its tap command from the list's own binding context. It looks up
 * its font and style first in page resources, then in application resources.
 */
using CyviRo.Converters.Dashboard;
using CyviRo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard_MainView : ContentPage
    {
        /// <summary>
        /// InitializeComponent must run first because it assigns csel_DanhSachNhacViec and any
        /// BindingContext declared in XAML. The cast throws unless BindingContext is a
        /// DashboardViewModel or null; when it is null, the ?. operator makes every helper receive
        /// null.
        /// </summary>
        public Dashboard_MainView()
        {
            InitializeComponent();
            csel_DanhSachNhacViec.ItemTemplate = CreateNhacViecTemplate();
            AddStacklayoutVanBanDen(((DashboardViewModel)BindingContext)?.LstVBDenHome);
            AddStacklayoutVanBanDi(((DashboardViewModel)BindingContext)?.LstVBDiHome);
            AddStackCongViecPhoi(((DashboardViewModel)BindingContext)?.lstCongViecPhoiHopHome);
            AddStackCongViec(((DashboardViewModel)BindingContext)?.lstCongViecChinhHome);
            AddNhacViec(((DashboardViewModel)BindingContext)?.ListCongViecNhacHome);
        }

        private DataTemplate CreateNhacViecTemplate()
        {
            // The factory lambda runs for each item the list creates, so every row gets its own
            // gesture recognizer and labels.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(0)
                };

                var tapGesture = new TapGestureRecognizer();
                // Inside a row the binding context is the reminder item, so the command is read
                // from the list control's binding context instead.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.XemThemCommand_NhacViec", source: csel_DanhSachNhacViec));
                // The path "." passes the tapped item itself as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                container.GestureRecognizers.Add(tapGesture);

                var header = new Grid();
                // The Auto column fits the icon's width, and the star column gives the NgayHop
                // label all remaining width.
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // The font comes from the resource keyed "MaterialIcons"; when no resource has
                // that key, the cast yields null and FontFamily is left null.
                var icon = new Label
                {
                    Text = "today",
                    FontFamily = (string)FindStaticResource("MaterialIcons"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.OrangeRed
                };
                header.Children.Add(icon);

                var ngayHop = new Label
                {
                    Style = (Style)FindStaticResource("LabelBold"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Without SetColumn the label would sit in column 0 on top of the icon.
                Grid.SetColumn(ngayHop, 1);
                ngayHop.SetBinding(Label.TextProperty, "NgayHop");
                header.Children.Add(ngayHop);

                container.Children.Add(header);

                // The content is kept to one line and cut with an ellipsis at its end when too
                // long.
                var noiDung = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1
                };
                noiDung.SetBinding(Label.TextProperty, "NoiDungCongViec");
                container.Children.Add(noiDung);

                return container;
            });
        }

        /// <summary>
        /// Page resources are searched before application resources, so a page-level key shadows an
        /// app-level one. Null is returned when neither dictionary has the key, which leaves a
        /// Style assignment at its default.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
