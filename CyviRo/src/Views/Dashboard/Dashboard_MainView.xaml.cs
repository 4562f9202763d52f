/*
 * Sets up the dashboard page. Once the XAML is loaded, the reminder list gets an item template
 * made in code, and five view-model lists go to helper methods of this partial class. A reminder
 * row forwards taps to a command on the list's binding context. Its icon font and label style are
 * resolved from page resources before application resources.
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
        /// InitializeComponent has to come first because it assigns csel_DanhSachNhacViec and any
        /// BindingContext set in XAML. A BindingContext that is not a DashboardViewModel makes the
        /// cast throw; a null one sends null to each helper.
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
            // The lambda is invoked for each item the list creates, giving every row separate
            // views and its own gesture recognizer.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(0)
                };

                var tapGesture = new TapGestureRecognizer();
                // A row's binding context is its reminder item, so the source is pinned to the
                // list control to reach the page-level command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.XemThemCommand_NhacViec", source: csel_DanhSachNhacViec));
                // Binding to "." hands the tapped reminder item to the command as its parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                container.GestureRecognizers.Add(tapGesture);

                var header = new Grid();
                // The icon column sizes to its content, and the star column takes the rest of the
                // row for the date label.
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // The "MaterialIcons" resource is cast to OnPlatform<string>, whose implicit
                // conversion supplies the string for the running platform.
                var icon = new Label
                {
                    Text = "today",
                    FontFamily = (OnPlatform<string>)FindStaticResource("MaterialIcons"),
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
                // Placing the label in column 1 keeps it beside the icon rather than overlapping
                // it in column 0.
                Grid.SetColumn(ngayHop, 1);
                ngayHop.SetBinding(Label.TextProperty, "NgayHop");
                header.Children.Add(ngayHop);

                container.Children.Add(header);

                // The label shows a single line, truncated with an ellipsis at the tail.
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
        /// The lookup checks the page dictionary before the application one, so a page key
        /// overrides an app key. It returns null if neither dictionary has the key.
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
