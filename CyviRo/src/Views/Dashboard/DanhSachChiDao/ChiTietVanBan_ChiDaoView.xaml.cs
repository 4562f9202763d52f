/*
 * Builds the document detail page in code: a two-tab header, loading and no-data views, then a
 * detail card and a history list sharing the third grid row, each shown by a trigger on the
 * selected tab, the loading flag and the data flag. Attachment and history rows come from template
 * loaders given the page's enclosing elements, and a copy overlay covers the page.
 */
using System;
using CyviRo.Converters;
using CyviRo.CustomCell.Partial;
using CyviRo.Effects;
using CyviRo.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiTietVanBan_ChiDaoView : ContentPage
    {
        private Button btnXuLy;
        /// <summary>
        /// History rows use RecycleElement caching, so each cell built by QuaTrinhTemplateLoader is
        /// reused for other history items.
        /// </summary>
        private ListView listQuaTrinh;

        public ChiTietVanBan_ChiDaoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when there is no running Application or the key is missing, so the casts at
        /// call sites yield null for Style but throw for Color.
        /// </summary>
        private static object FindResource(string key)
        {
            object value = null;
            Application.Current?.Resources?.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Builds the page in code; detail and history views share row 1 and start hidden, shown
        /// only by triggers when the matching tab is active and data has loaded.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Chi tiết";

            var homeItem = new ToolbarItem { Icon = "ic_home_white_filled.png" };
            homeItem.SetBinding(MenuItem.CommandProperty, "GoHomeCommand");
            ToolbarItems.Add(homeItem);

            var rootLayout = new AbsoluteLayout();
            CompressedLayout.SetIsHeadless(rootLayout, true);

            var mainGrid = new Grid();
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            mainGrid.RowSpacing = 0;
            mainGrid.Style = (Style)FindResource("GridVPTT");
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var tabbedView = new TabbedView { Margin = new Thickness(0, 10, 0, 0) };
            tabbedView.SetValue(TabbedView.TextTap1Property, "Chi tiết");
            tabbedView.SetValue(TabbedView.TextTap2Property, "Quá trình");
            tabbedView.SetBinding(TabbedView.TappedCommandProperty, "ChonLoaiChiTiet");
            tabbedView.SetBinding(TabbedView.TapActiveProperty, "LoaiChiTiet");
            mainGrid.Children.Add(tabbedView);

            var noResultView = new KhongCoKetQuaView();
            Grid.SetRow(noResultView, 1);
            noResultView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHaveData", converter: new DaoNguocBoolConverter()));
            mainGrid.Children.Add(noResultView);

            var activityView = new ActivityView { Margin = new Thickness(0) };
            Grid.SetRow(activityView, 1);
            activityView.SetBinding(ActivityView.IsRunningActivityProperty, "IsLoadingInit");
            activityView.SetBinding(VisualElement.IsVisibleProperty, "IsLoadingInit");
            mainGrid.Children.Add(activityView);

            var detailScroll = new ScrollView { IsVisible = false };
            Grid.SetRow(detailScroll, 2);
            var detailTrigger = new MultiTrigger(typeof(ScrollView));
            detailTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("LoaiChiTiet"), Value = "1" });
            detailTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsLoadingInit"), Value = "False" });
            detailTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsHaveData"), Value = "True" });
            detailTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            detailScroll.Triggers.Add(detailTrigger);

            var detailFrame = new Frame { Style = (Style)FindResource("BoxStyle") };

            var detailGrid = new Grid { RowSpacing = 5 };
            for (int row = 0; row < 8; row++)
            {
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            var soVanBanLabel = new Label { Margin = new Thickness(10, 5, 10, 0) };
            soVanBanLabel.SetBinding(TappedAndLongTappedEffect.CommandProperty, "ClickOpenModalCopy");
            soVanBanLabel.SetBinding(TappedAndLongTappedEffect.CommandParameterProperty, "ChiTiet_QuaTrinh.vanban.soVanBan");
            var soVanBanText = new FormattedString();
            soVanBanText.Spans.Add(new Span
            {
                Text = "Số văn bản: ",
                TextColor = (Color)FindResource("ColorRed"),
                Style = (Style)FindResource("SpanBold")
            });
            var soVanBanSpan = new Span { TextColor = (Color)FindResource("ColorRed") };
            soVanBanSpan.SetBinding(Span.TextProperty, "ChiTiet_QuaTrinh.vanban.soVanBan");
            soVanBanText.Spans.Add(soVanBanSpan);
            var ngayVanBanSpan = new Span { TextColor = (Color)FindResource("ColorRed") };
            ngayVanBanSpan.SetBinding(Span.TextProperty, new Binding("ChiTiet_QuaTrinh.vanban.ngayVanBan", stringFormat: " - {0: dd/MM/yyyy}"));
            soVanBanText.Spans.Add(ngayVanBanSpan);
            soVanBanLabel.FormattedText = soVanBanText;
            soVanBanLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(soVanBanLabel);

            var trichYeuLabel = new Label { Margin = new Thickness(10, 0) };
            Grid.SetRow(trichYeuLabel, 1);
            var trichYeuText = new FormattedString();
            trichYeuText.Spans.Add(new Span { Text = "Trích yếu: ", Style = (Style)FindResource("SpanBold") });
            var trichYeuSpan = new Span();
            trichYeuSpan.SetBinding(Span.TextProperty, "ChiTiet_QuaTrinh.vanban.trichYeu");
            trichYeuText.Spans.Add(trichYeuSpan);
            trichYeuLabel.FormattedText = trichYeuText;
            trichYeuLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(trichYeuLabel);

            var noiPhatHanhLabel = new Label { Margin = new Thickness(10, 0) };
            noiPhatHanhLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChiTiet_QuaTrinh.vanban.tenDonViPhatHanh", converter: new CheckNullConverter()));
            Grid.SetRow(noiPhatHanhLabel, 2);
            var noiPhatHanhText = new FormattedString();
            noiPhatHanhText.Spans.Add(new Span { Text = "Nơi phát hành: ", Style = (Style)FindResource("SpanBold") });
            var noiPhatHanhSpan = new Span { TextColor = Color.CornflowerBlue };
            noiPhatHanhSpan.SetBinding(Span.TextProperty, "ChiTiet_QuaTrinh.vanban.tenDonViPhatHanh");
            noiPhatHanhText.Spans.Add(noiPhatHanhSpan);
            noiPhatHanhLabel.FormattedText = noiPhatHanhText;
            noiPhatHanhLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(noiPhatHanhLabel);

            var noiDungXuLyLabel = new Label { Margin = new Thickness(10, 0) };
            noiDungXuLyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChiTiet_QuaTrinh.vanban.noiDungXuLy", converter: new CheckNullConverter()));
            Grid.SetRow(noiDungXuLyLabel, 3);
            var noiDungXuLyText = new FormattedString();
            noiDungXuLyText.Spans.Add(new Span { Text = "Nội dung xử lý: ", Style = (Style)FindResource("SpanBold") });
            var noiDungXuLySpan = new Span { TextColor = Color.CornflowerBlue };
            noiDungXuLySpan.SetBinding(Span.TextProperty, "ChiTiet_QuaTrinh.vanban.noiDungXuLy");
            noiDungXuLyText.Spans.Add(noiDungXuLySpan);
            noiDungXuLyLabel.FormattedText = noiDungXuLyText;
            noiDungXuLyLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(noiDungXuLyLabel);

            var hanXuLyLabel = new Label();
            hanXuLyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChiTiet_QuaTrinh.vanban.hanXuLy", converter: new CheckNullConverter()));
            hanXuLyLabel.Margin = new Thickness(10, 0);
            Grid.SetRow(hanXuLyLabel, 4);
            var hanXuLyText = new FormattedString();
            hanXuLyText.Spans.Add(new Span { Text = "Hạn xử lý: ", Style = (Style)FindResource("SpanBold") });
            var hanXuLySpan = new Span();
            hanXuLySpan.SetBinding(Span.TextProperty, new Binding("ChiTiet_QuaTrinh.vanban.hanXuLy", stringFormat: "{0: dd/MM/yyyy}"));
            hanXuLySpan.SetDynamicResource(Span.TextColorProperty, "ColorRed");
            hanXuLyText.Spans.Add(hanXuLySpan);
            hanXuLyLabel.FormattedText = hanXuLyText;
            hanXuLyLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(hanXuLyLabel);

            var fileStack = new StackLayout();
            fileStack.SetBinding(BindableLayout.ItemsSourceProperty, "Lst_FileDinhKem");
            Grid.SetRow(fileStack, 7);
            fileStack.Margin = new Thickness(10);
            fileStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            fileStack.BackgroundColor = Color.FromHex("#EEEEEE");
            // The attachment rows (LoadDataTemplate) reach the page's commands through this name.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("ListFile", fileStack);
            var fileTemplateLoader = new FileDinhKemTemplateLoader();
            var fileTemplate = new DataTemplate(fileTemplateLoader.LoadDataTemplate);
            fileTemplateLoader.parentValues = new object[] { fileTemplate, fileStack, detailGrid, detailFrame, detailScroll, mainGrid, rootLayout, this };
            fileTemplateLoader.root = this;
            BindableLayout.SetItemTemplate(fileStack, fileTemplate);
            detailGrid.Children.Add(fileStack);

            var actionFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 0,
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#81C784")
            };
            Grid.SetRow(actionFrame, 8);

            var actionGrid = new Grid { RowSpacing = 0 };
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });

            btnXuLy = new Button
            {
                Margin = new Thickness(4),
                Padding = new Thickness(0),
                WidthRequest = 45
            };
            Grid.SetColumn(btnXuLy, 2);
            btnXuLy.SetBinding(VisualElement.IsVisibleProperty, new Binding("QuaTrinhID", converter: new CheckNullConverter()));
            btnXuLy.Text = "\uF2BD";
            btnXuLy.VerticalOptions = LayoutOptions.FillAndExpand;
            btnXuLy.FontFamily = (OnPlatform<string>)FindResource("IonIcons");
            btnXuLy.FontSize = 24;
            btnXuLy.TextColor = Color.FromHex("#757575");
            btnXuLy.BorderColor = Color.White;
            btnXuLy.BorderWidth = 1;
            btnXuLy.SetBinding(Button.CommandProperty, "GoButPheVanBan");
            btnXuLy.BackgroundColor = Color.FromHex("#E0E0E0");
            actionGrid.Children.Add(btnXuLy);

            var chatButton = new Button
            {
                Margin = new Thickness(4),
                Padding = new Thickness(0),
                Text = "\uF2B6",
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontFamily = (OnPlatform<string>)FindResource("IonIcons"),
                FontSize = 24,
                TextColor = Color.FromHex("#757575"),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = Color.FromHex("#E0E0E0")
            };
            Grid.SetColumn(chatButton, 3);
            chatButton.SetBinding(Button.CommandProperty, "GoChat");
            actionGrid.Children.Add(chatButton);

            actionFrame.Content = actionGrid;
            detailGrid.Children.Add(actionFrame);

            detailFrame.Content = detailGrid;
            detailScroll.Content = detailFrame;
            mainGrid.Children.Add(detailScroll);

            listQuaTrinh = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0),
                IsVisible = false,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None
            };
            Grid.SetRow(listQuaTrinh, 2);
            listQuaTrinh.SetBinding(ListView.ItemsSourceProperty, "ChiTiet_QuaTrinh.quatrinh");
            var quaTrinhTemplateLoader = new QuaTrinhTemplateLoader();
            var quaTrinhTemplate = new DataTemplate(quaTrinhTemplateLoader.LoadDataTemplate);
            quaTrinhTemplateLoader.parentValues = new object[] { quaTrinhTemplate, listQuaTrinh, mainGrid, rootLayout, this };
            quaTrinhTemplateLoader.root = this;
            listQuaTrinh.ItemTemplate = quaTrinhTemplate;
            var quaTrinhTrigger = new MultiTrigger(typeof(ListView));
            quaTrinhTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("LoaiChiTiet"), Value = "2" });
            quaTrinhTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsLoadingInit"), Value = "False" });
            quaTrinhTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsHaveData"), Value = "True" });
            quaTrinhTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            listQuaTrinh.Triggers.Add(quaTrinhTrigger);
            mainGrid.Children.Add(listQuaTrinh);

            rootLayout.Children.Add(mainGrid);

            var modalCopy = new ModalCopy();
            modalCopy.SetBinding(VisualElement.IsVisibleProperty, "IsModalCopy");
            AbsoluteLayout.SetLayoutBounds(modalCopy, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(modalCopy, AbsoluteLayoutFlags.All);
            modalCopy.BackgroundColor = Color.FromHex("#C0909090");
            var closeModalTap = new TapGestureRecognizer();
            closeModalTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClickCloseModalCopy");
            modalCopy.GestureRecognizers.Add(closeModalTap);
            rootLayout.Children.Add(modalCopy);

            Content = rootLayout;
        }
    }
}
