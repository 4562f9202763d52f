/*
 * Builds the document-detail page in code. A two-tab header switches between a detail card and a
 * process list; each becomes visible through a trigger only when LoaiChiTiet is "1" or "2",
 * IsLoadingInit is false and IsHaveData is true. A full-size copy overlay is layered above the
 * grid. Every static resource goes through GetStaticResource, so one missing key stops
 * construction.
 */
using System.Collections.Generic;
using CyviRo.Converters;
using CyviRo.CustomCell.Partial;
using CyviRo.Effects;
using CyviRo.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyviRo.Views.Dashboard.DanhSachVanBan {
    public partial class ChiTietVanBanView : ContentPage {
        /// <summary>
        /// Its items bind to ChiTiet_QuaTrinh.fileVB through a bindable-layout template.
        /// </summary>
        private StackLayout ListFile;
        private ListView listQuaTrinh;

        /// <summary>
        /// Builds the page in code, so static resources are resolved immediately.
        /// </summary>
        private void InitializeComponent() {
            var listFile = new StackLayout();
            var listView = new ListView(ListViewCachingStrategy.RecycleElement);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ListFile", listFile);
            if (listFile.StyleId == null) {
                listFile.StyleId = "ListFile";
            }
            nameScope.RegisterName("listQuaTrinh", listView);
            if (listView.StyleId == null) {
                listView.StyleId = "listQuaTrinh";
            }
            ListFile = listFile;
            listQuaTrinh = listView;

            Title = "Chi tiết";

            var homeItem = new ToolbarItem();
            homeItem.SetValue(MenuItem.IconProperty, new FileImageSource { File = "ic_home_white_filled.png" });
            homeItem.SetBinding(MenuItem.CommandProperty, "GoHomeCommand");
            ToolbarItems.Add(homeItem);

            var rootLayout = new AbsoluteLayout();
            CompressedLayout.SetIsHeadless(rootLayout, true);

            var mainGrid = new Grid { RowSpacing = 0 };
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            mainGrid.Style = (Style)GetStaticResource("GridVPTT");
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

            var scrollView = new ScrollView { IsVisible = false };
            Grid.SetRow(scrollView, 2);
            var scrollTrigger = new MultiTrigger(typeof(ScrollView));
            scrollTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("LoaiChiTiet"), Value = "1" });
            scrollTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsLoadingInit"), Value = "False" });
            scrollTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsHaveData"), Value = "True" });
            scrollTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            scrollView.Triggers.Add(scrollTrigger);

            var detailFrame = new Frame();
            detailFrame.Style = (Style)GetStaticResource("BoxStyle");

            var detailGrid = new Grid { RowSpacing = 5 };
            for (int i = 0; i < 8; i++) {
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            var soVanBanLabel = new Label { Margin = new Thickness(10, 5, 10, 0) };
            soVanBanLabel.SetBinding(TappedAndLongTappedEffect.CommandProperty, "ClickOpenModalCopy");
            soVanBanLabel.SetBinding(TappedAndLongTappedEffect.CommandParameterProperty, "ChiTiet.SoVanBan");
            var soVanBanText = new FormattedString();
            var soVanBanTitle = new Span { Text = "Số văn bản: " };
            soVanBanTitle.TextColor = (Color)GetStaticResource("ColorRed");
            soVanBanTitle.Style = (Style)GetStaticResource("SpanBold");
            soVanBanText.Spans.Add(soVanBanTitle);
            var soVanBanValue = new Span();
            soVanBanValue.SetBinding(Span.TextProperty, "ChiTiet.SoVanBan");
            soVanBanValue.TextColor = (Color)GetStaticResource("ColorRed");
            soVanBanText.Spans.Add(soVanBanValue);
            var ngayVanBanValue = new Span();
            ngayVanBanValue.SetBinding(Span.TextProperty, new Binding("ChiTiet.NgayVanBan", stringFormat: " - {0: dd/MM/yyyy}"));
            ngayVanBanValue.TextColor = (Color)GetStaticResource("ColorRed");
            soVanBanText.Spans.Add(ngayVanBanValue);
            soVanBanLabel.FormattedText = soVanBanText;
            soVanBanLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(soVanBanLabel);

            var hanXuLyLabel = new Label { Margin = new Thickness(10, 0) };
            Grid.SetRow(hanXuLyLabel, 1);
            var hanXuLyText = new FormattedString();
            hanXuLyText.Spans.Add(CreateBoldSpan("Hạn xử lý: "));
            var hanXuLyValue = new Span();
            hanXuLyValue.SetBinding(Span.TextProperty, "ChiTiet.HanXuLy");
            hanXuLyText.Spans.Add(hanXuLyValue);
            hanXuLyLabel.FormattedText = hanXuLyText;
            hanXuLyLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(hanXuLyLabel);

            var noiPhatHanhLabel = new Label { Margin = new Thickness(10, 0) };
            noiPhatHanhLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChiTiet.TenDonViPhatHanh", converter: new CheckNullConverter()));
            Grid.SetRow(noiPhatHanhLabel, 2);
            var noiPhatHanhText = new FormattedString();
            noiPhatHanhText.Spans.Add(CreateBoldSpan("Nơi phát hành: "));
            var noiPhatHanhValue = new Span();
            noiPhatHanhValue.SetBinding(Span.TextProperty, "ChiTiet.TenDonViPhatHanh");
            noiPhatHanhValue.TextColor = Color.CornflowerBlue;
            noiPhatHanhText.Spans.Add(noiPhatHanhValue);
            noiPhatHanhLabel.FormattedText = noiPhatHanhText;
            noiPhatHanhLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(noiPhatHanhLabel);

            var noiNhanLabel = new Label { Margin = new Thickness(10, 0) };
            noiNhanLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChiTiet.TenNoiNhan", converter: new CheckNullConverter()));
            Grid.SetRow(noiNhanLabel, 3);
            var noiNhanText = new FormattedString();
            noiNhanText.Spans.Add(CreateBoldSpan("Nơi nhận: "));
            var noiNhanValue = new Span();
            noiNhanValue.SetBinding(Span.TextProperty, "ChiTiet.TenNoiNhan");
            noiNhanValue.TextColor = Color.CornflowerBlue;
            noiNhanText.Spans.Add(noiNhanValue);
            noiNhanLabel.FormattedText = noiNhanText;
            noiNhanLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(noiNhanLabel);

            var ghiChuLabel = new Label();
            ghiChuLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChiTiet.GhiChu", converter: new CheckNullConverter()));
            ghiChuLabel.Margin = new Thickness(10, 0);
            Grid.SetRow(ghiChuLabel, 4);
            var ghiChuText = new FormattedString();
            ghiChuText.Spans.Add(CreateBoldSpan("Ghi chú: "));
            var ghiChuValue = new Span();
            ghiChuValue.SetBinding(Span.TextProperty, "ChiTiet.GhiChu");
            ghiChuValue.SetDynamicResource(Span.TextColorProperty, "ColorRed");
            ghiChuText.Spans.Add(ghiChuValue);
            ghiChuLabel.FormattedText = ghiChuText;
            ghiChuLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(ghiChuLabel);

            var noiDungXuLyLabel = new Label();
            noiDungXuLyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChiTiet.NoiDungXuLy", converter: new CheckNullConverter()));
            noiDungXuLyLabel.Margin = new Thickness(10, 0);
            Grid.SetRow(noiDungXuLyLabel, 5);
            var noiDungXuLyText = new FormattedString();
            noiDungXuLyText.Spans.Add(CreateBoldSpan("Nội dung xử lý: "));
            var noiDungXuLyValue = new Span();
            noiDungXuLyValue.SetBinding(Span.TextProperty, "ChiTiet.NoiDungXuLy");
            noiDungXuLyText.Spans.Add(noiDungXuLyValue);
            noiDungXuLyLabel.FormattedText = noiDungXuLyText;
            noiDungXuLyLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(noiDungXuLyLabel);

            var trichYeuLabel = new Label();
            trichYeuLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChiTiet.TrichYeu", converter: new CheckNullConverter()));
            trichYeuLabel.Margin = new Thickness(10, 0);
            Grid.SetRow(trichYeuLabel, 6);
            var trichYeuText = new FormattedString();
            trichYeuText.Spans.Add(CreateBoldSpan("Trích yếu: "));
            var trichYeuValue = new Span();
            trichYeuValue.SetBinding(Span.TextProperty, "ChiTiet.TrichYeu");
            trichYeuValue.SetDynamicResource(Span.TextColorProperty, "ColorRed");
            trichYeuText.Spans.Add(trichYeuValue);
            trichYeuLabel.FormattedText = trichYeuText;
            trichYeuLabel.Effects.Add(new TappedAndLongTappedEffect());
            detailGrid.Children.Add(trichYeuLabel);

            listFile.SetBinding(BindableLayout.ItemsSourceProperty, "ChiTiet_QuaTrinh.fileVB");
            Grid.SetRow(listFile, 7);
            listFile.Margin = new Thickness(10);
            listFile.HorizontalOptions = LayoutOptions.FillAndExpand;
            listFile.BackgroundColor = Color.FromHex("#EEEEEE");
            var listFileTemplate = new DataTemplate();
            var listFileTemplateLoader = new ListFileTemplateLoader();
            listFileTemplateLoader.parentValues = new object[] {
                listFileTemplate, listFile, detailGrid, detailFrame, scrollView, mainGrid, rootLayout, this
            };
            listFileTemplateLoader.root = this;
            ((IDataTemplate)listFileTemplate).LoadTemplate = listFileTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(listFile, listFileTemplate);
            detailGrid.Children.Add(listFile);

            var actionFrame = new Frame {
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

            var chatButton = new Button {
                Margin = new Thickness(4),
                Padding = new Thickness(0),
                Text = "\uF2B6",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(chatButton, 3);
            chatButton.FontFamily = (string)GetStaticResource("IonIcons");
            chatButton.FontSize = 24;
            chatButton.TextColor = Color.FromHex("#757575");
            chatButton.BorderColor = Color.White;
            chatButton.BorderWidth = 1;
            chatButton.BackgroundColor = Color.FromHex("#E0E0E0");
            chatButton.SetBinding(Button.CommandProperty, "GoChat");
            actionGrid.Children.Add(chatButton);

            actionFrame.Content = actionGrid;
            detailGrid.Children.Add(actionFrame);
            detailFrame.Content = detailGrid;
            scrollView.Content = detailFrame;
            mainGrid.Children.Add(scrollView);

            listView.Margin = new Thickness(0);
            Grid.SetRow(listView, 2);
            listView.IsVisible = false;
            listView.HasUnevenRows = true;
            listView.SeparatorVisibility = SeparatorVisibility.None;
            listView.SelectionMode = ListViewSelectionMode.None;
            listView.SetBinding(ListView.ItemsSourceProperty, "Quatrinh");
            var quaTrinhTemplate = new DataTemplate();
            var quaTrinhTemplateLoader = new QuaTrinhTemplateLoader();
            quaTrinhTemplateLoader.parentValues = new object[] {
                quaTrinhTemplate, listView, mainGrid, rootLayout, this
            };
            quaTrinhTemplateLoader.root = this;
            ((IDataTemplate)quaTrinhTemplate).LoadTemplate = quaTrinhTemplateLoader.LoadDataTemplate;
            listView.ItemTemplate = quaTrinhTemplate;
            var listTrigger = new MultiTrigger(typeof(ListView));
            listTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("LoaiChiTiet"), Value = "2" });
            listTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsLoadingInit"), Value = "False" });
            listTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsHaveData"), Value = "True" });
            listTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            listView.Triggers.Add(listTrigger);
            mainGrid.Children.Add(listView);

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

        private Span CreateBoldSpan(string text) {
            var span = new Span { Text = text };
            span.Style = (Style)GetStaticResource("SpanBold");
            return span;
        }

        /// <summary>
        /// Looks up the page's own resources before the application's, so a page-level key
        /// overrides an app-wide one; a key found in neither throws rather than returning null.
        /// </summary>
        private object GetStaticResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value;
            }
            // Only this application-level lookup unwraps OnPlatform<string>, so a page-level font
            // entry would come back unconverted.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                // The font families are OnPlatform values in App.xaml: the one for this platform.
                return value is OnPlatform<string> font ? (string)font : value;
            }
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
