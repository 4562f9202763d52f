/*
 * Builds the search page's view tree in code and binds each control to the page's binding context
 * by property name. A quick-search bar sits above an AbsoluteLayout that stacks four layers: the
 * document results, the case-file results, a copy modal and the filter panel. The isVanBan flag
 * chooses between document results and case-file results. Two document lists share one grid row,
 * and LoaiVanBan decides which of them shows. Helper methods build the repeated parts: the result
 * lists, the picker rows and the calendar taps.
 */
using CyviRo.Converters;
using CyviRo.CustomCell.Partial;
using CyviRo.Extensions;
using CyviRo.InfiniteScrolling;
using CyviRo.Models;
using CyviRo.ViewModels.TimKiem;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.TimKiem
{
    public partial class TimKiemView : ContentPage
    {        
        private int OldQueryLenght = 0;

        /// <summary>
        /// AbsoluteLayout draws its children in the order they are added, so the filter panel,
        /// added last, covers the results and the modal.
        /// </summary>
        private AbsoluteLayout ContainFilter;
        private ListView list;
        private ListView listVBDi;
        private Frame FrameTimKiem;
        private Button btn_vanbandi;
        private Button btn_vanbanden;

        /// <summary>
        /// The filter panel uses proportional bounds (0, 2.8, 1, 0.99). Its Y is (parent height −
        /// panel height) × 2.8, so a 1000-high parent gives a 990-high panel placed 10 × 2.8 = 28
        /// down.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new StackLayout();

            // Quick search bar
            var searchGrid = new Grid
            {
                Padding = new Thickness(2),
                ColumnSpacing = 0
            };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var searchInput = new TimKiem_InputView { HeightRequest = 50 };
            searchInput.SetValue(TimKiem_InputView.PlaceholderTextProperty, "Nhập số ký hiệu");
            searchInput.SetBinding(TimKiem_InputView.TextProperty, new Binding("keywordTimKiem"));
            searchInput.SetBinding(TimKiem_InputView.TappedTimKiemProperty, new Binding("GoTimKiem"));
            searchGrid.Children.Add(searchInput);

            var filterFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 10f,
                Margin = new Thickness(4),
                OutlineColor = Color.FromHex("#E0E0E0"),
                HasShadow = false
            };
            Grid.SetColumn(filterFrame, 1);
            var filterButton = new Button
            {
                CornerRadius = 10,
                Padding = new Thickness(0),
                Text = "\uE6A2",
                FontSize = 20,
                TextColor = Color.Blue,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["Themify"],
                BackgroundColor = Color.Transparent
            };
            filterButton.Clicked += Button_Clicked;
            filterFrame.Content = filterButton;
            searchGrid.Children.Add(filterFrame);
            rootLayout.Children.Add(searchGrid);

            var noResultView = new KhongCoKetQuaView();
            noResultView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHaveData", converter: new DaoNguocBoolConverter()));
            rootLayout.Children.Add(noResultView);

            ContainFilter = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            // Result lists
            var resultGrid = new Grid { RowSpacing = 0 };
            AbsoluteLayout.SetLayoutFlags(resultGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(resultGrid, new Rectangle(0, 0, 1, 1));
            resultGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("isVanBan"));
            resultGrid.Style = (Style)Application.Current.Resources["GridVPTT"];
            resultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            resultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            resultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            resultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var loadingInitView = new ActivityView { Margin = new Thickness(0) };
            Grid.SetRow(loadingInitView, 1);
            loadingInitView.SetBinding(ActivityView.IsRunningActivityProperty, new Binding("IsLoadingInit"));
            loadingInitView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoadingInit"));
            resultGrid.Children.Add(loadingInitView);

            list = CreateResultList("DanhSachVanBan", "I");
            var vanBanDenTemplate = new DataTemplate();
            var vanBanDenLoader = new VanBanDenTemplate
            {
                parentValues = new object[] { vanBanDenTemplate, list, resultGrid, ContainFilter, rootLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)vanBanDenTemplate).LoadTemplate = vanBanDenLoader.LoadDataTemplate;
            list.ItemTemplate = vanBanDenTemplate;
            resultGrid.Children.Add(list);

            listVBDi = CreateResultList("DanhSachVanBan_di", "O");
            // The attachment rows find this list by its name.
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
            Xamarin.Forms.Internals.NameScope.GetNameScope(this).RegisterName("listVBDi", listVBDi);
            var vanBanDiTemplate = new DataTemplate();
            var vanBanDiLoader = new VanBanDiTemplate
            {
                parentValues = new object[] { vanBanDiTemplate, listVBDi, resultGrid, ContainFilter, rootLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)vanBanDiTemplate).LoadTemplate = vanBanDiLoader.LoadDataTemplate;
            listVBDi.ItemTemplate = vanBanDiTemplate;
            resultGrid.Children.Add(listVBDi);

            var loadingMoreView = new Activity_ListView();
            Grid.SetRow(loadingMoreView, 3);
            loadingMoreView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));
            resultGrid.Children.Add(loadingMoreView);

            ContainFilter.Children.Add(resultGrid);
            ContainFilter.Children.Add(CreateHoSoList());

            // Copy modal
            var modalCopy = new ModalCopy { BackgroundColor = Color.FromHex("#C0909090") };
            modalCopy.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsModalCopy"));
            AbsoluteLayout.SetLayoutBounds(modalCopy, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(modalCopy, AbsoluteLayoutFlags.All);
            var closeModalTap = new TapGestureRecognizer();
            closeModalTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ClickCloseModalCopy"));
            modalCopy.GestureRecognizers.Add(closeModalTap);
            ContainFilter.Children.Add(modalCopy);

            // Filter panel
            FrameTimKiem = new Frame
            {
                IsVisible = false,
                Padding = new Thickness(5),
                CornerRadius = 20f
            };
            AbsoluteLayout.SetLayoutFlags(FrameTimKiem, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(FrameTimKiem, new Rectangle(0, 2.8, 1, 0.99));

            var filterLayout = new StackLayout();

            // Off: the search looks for case files by receipt number (isVanBan false).
            var loaiTimKiem = new StackLayout { Orientation = StackOrientation.Horizontal };
            loaiTimKiem.Children.Add(new Label { Text = "Tìm văn bản", VerticalTextAlignment = TextAlignment.Center });
            var isVanBanSwitch = new Switch();
            isVanBanSwitch.SetBinding(Switch.IsToggledProperty, new Binding("isVanBan", BindingMode.TwoWay));
            loaiTimKiem.Children.Add(isVanBanSwitch);
            filterLayout.Children.Add(loaiTimKiem);

            var filterHeader = new Grid { HorizontalOptions = LayoutOptions.StartAndExpand };
            filterHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            filterHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            filterHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var soBienNhanEntry = new Entry { Placeholder = "Tìm kiếm theo số biên nhận" };
            Grid.SetColumnSpan(soBienNhanEntry, 2);
            soBienNhanEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding("isVanBan", converter: new DaoNguocBoolConverter()));
            soBienNhanEntry.SetBinding(Entry.TextProperty, new Binding("KeySoBienNhan"));
            filterHeader.Children.Add(soBienNhanEntry);

            btn_vanbandi = new Button
            {
                Text = "Văn bản đi",
                Padding = new Thickness(0),
                Margin = new Thickness(5),
                CornerRadius = 5,
                CommandParameter = "O"
            };
            btn_vanbandi.SetBinding(VisualElement.IsVisibleProperty, new Binding("isVanBan"));
            btn_vanbandi.SetBinding(Button.CommandProperty, new Binding("chonLoaiVanBan"));
            btn_vanbandi.Clicked += btn_vanbandi_Clicked;
            filterHeader.Children.Add(btn_vanbandi);

            btn_vanbanden = new Button
            {
                Text = "Văn bản đến",
                Padding = new Thickness(0),
                CornerRadius = 5,
                Margin = new Thickness(5),
                CommandParameter = "I"
            };
            Grid.SetColumn(btn_vanbanden, 1);
            btn_vanbanden.SetBinding(VisualElement.IsVisibleProperty, new Binding("isVanBan"));
            btn_vanbanden.SetBinding(Button.CommandProperty, new Binding("chonLoaiVanBan"));
            btn_vanbanden.Clicked += btn_vanbanden_Clicked;
            filterHeader.Children.Add(btn_vanbanden);

            var searchButton = new Button
            {
                Text = "check_circle",
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                FontFamily = (OnPlatform<string>)Application.Current.Resources["MaterialIcons"],
                TextColor = Color.Green,
                FontSize = 50
            };
            searchButton.Clicked += Button_Clicked;
            searchButton.SetBinding(Button.CommandProperty, new Binding("GoTimKiem"));
            Grid.SetColumn(searchButton, 2);
            filterHeader.Children.Add(searchButton);

            var clearButton = new Button
            {
                Text = "highlight_off",
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                FontFamily = (OnPlatform<string>)Application.Current.Resources["MaterialIcons"],
                TextColor = Color.Red,
                FontSize = 50
            };
            clearButton.SetBinding(Button.CommandProperty, new Binding("GoDeleteDataSearch"));
            clearButton.Clicked += Button_Clicked;
            Grid.SetColumn(clearButton, 3);
            filterHeader.Children.Add(clearButton);

            filterLayout.Children.Add(filterHeader);

            var filterScroll = new ScrollView
            {
                Margin = new Thickness(0, 0, 0, 20),
                Orientation = ScrollOrientation.Vertical
            };
            filterScroll.SetBinding(VisualElement.IsVisibleProperty, new Binding("isVanBan"));

            var filterFields = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };

            var soHieuInput = new EntryHidenPlaceholderView();
            soHieuInput.SetBinding(EntryHidenPlaceholderView.LbTextProperty, new Binding("keySoHieu"));
            soHieuInput.SetValue(EntryHidenPlaceholderView.LbPlaceholderProperty, "Tìm theo số ký hiệu");
            filterFields.Children.Add(soHieuInput);

            var trichYeuInput = new EntryHidenPlaceholderView();
            trichYeuInput.SetBinding(EntryHidenPlaceholderView.LbTextProperty, new Binding("keyTrichYeu"));
            trichYeuInput.SetValue(EntryHidenPlaceholderView.LbPlaceholderProperty, "Tìm theo trích yếu");
            filterFields.Children.Add(trichYeuInput);

            filterFields.Children.Add(CreatePickerRow("Loại văn bản: ", "LstLoaiVanBan", "Chọn loại văn bản", "TenLoaiVanBan", "LstLoaiVanBan_item"));

            // Date range
            var dateGrid = new Grid();
            dateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var tuNgayLabel = new Label
            {
                Text = "Từ ngày",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Bold"
            };
            tuNgayLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TuNgay", converter: new CheckDateTimeDaoNguocConverter()));
            tuNgayLabel.GestureRecognizers.Add(CreateCalendarTap());
            dateGrid.Children.Add(tuNgayLabel);

            var denNgayLabel = new Label
            {
                Text = "Đến ngày",
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Bold",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(denNgayLabel, 2);
            denNgayLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DenNgay", converter: new CheckDateTimeDaoNguocConverter()));
            denNgayLabel.GestureRecognizers.Add(CreateCalendarTap());
            dateGrid.Children.Add(denNgayLabel);

            var tuNgayPicker = new DataPickerView();
            tuNgayPicker.SetBinding(DataPickerView.DatetimeProperty, new Binding("TuNgay"));
            tuNgayPicker.SetValue(DataPickerView.sourceImageProperty, "ic_calender");
            tuNgayPicker.SetBinding(VisualElement.IsVisibleProperty, new Binding("TuNgay", converter: new CheckDateTimeConverter()));
            tuNgayPicker.GestureRecognizers.Add(CreateCalendarTap());
            dateGrid.Children.Add(tuNgayPicker);

            var arrowLabel = new Label
            {
                Text = "navigate_next",
                FontSize = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["MaterialIcons"]
            };
            Grid.SetColumn(arrowLabel, 1);
            dateGrid.Children.Add(arrowLabel);

            var denNgayPicker = new DataPickerView();
            denNgayPicker.SetBinding(DataPickerView.DatetimeProperty, new Binding("DenNgay"));
            Grid.SetColumn(denNgayPicker, 2);
            denNgayPicker.SetValue(DataPickerView.sourceImageProperty, "ic_calender");
            denNgayPicker.SetBinding(VisualElement.IsVisibleProperty, new Binding("DenNgay", converter: new CheckDateTimeConverter()));
            denNgayPicker.GestureRecognizers.Add(CreateCalendarTap());
            dateGrid.Children.Add(denNgayPicker);

            filterFields.Children.Add(dateGrid);

            filterFields.Children.Add(CreatePickerRow("Phòng ban: ", "LstPhongBan", "Chọn phòng ban", "TenDonVi", "LstPhongBan_item"));
            filterFields.Children.Add(CreatePickerRow("Chuyên viên: ", "LstNguoiDungByPhongBan", "Chọn chuyên viên", "TenDonVi", "lstNguoiDungByPhongBan_item"));

            var coQuanInput = new EntryHidenPlaceholderView();
            coQuanInput.SetBinding(EntryHidenPlaceholderView.LbTextProperty, new Binding("KeyCoQuanID"));
            coQuanInput.SetValue(EntryHidenPlaceholderView.LbPlaceholderProperty, "Nhập cơ quan phát hành");
            filterFields.Children.Add(coQuanInput);

            filterScroll.Content = filterFields;
            filterLayout.Children.Add(filterScroll);
            FrameTimKiem.Content = filterLayout;
            ContainFilter.Children.Add(FrameTimKiem);

            rootLayout.Children.Add(ContainFilter);
            Content = rootLayout;
        }

        /// <summary>
        /// loaiVanBan is the code that LoaiVanBan must match for this list to show: "I" for
        /// incoming documents, "O" for outgoing ones.
        /// </summary>
        private ListView CreateResultList(string itemsSourcePath, string loaiVanBan)
        {
            // The list starts hidden and only the trigger below makes it visible.
            var resultList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                IsVisible = false,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            resultList.SetBinding(ListView.ItemsSourceProperty, new Binding(itemsSourcePath));
            // Both document lists go in the star-sized row 2, and their triggers keep at most one
            // visible for any single LoaiVanBan value.
            Grid.SetRow(resultList, 2);
            resultList.Behaviors.Add(new InfiniteScrollBehavior());

            // The Setter applies only while both conditions hold. When either one fails, IsVisible
            // returns to the false set above.
            var visibleTrigger = new MultiTrigger(typeof(ListView));
            visibleTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsHaveData"), Value = "True" });
            visibleTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("LoaiVanBan"), Value = loaiVanBan });
            visibleTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            resultList.Triggers.Add(visibleTrigger);

            return resultList;
        }

        /// <summary>
        /// The case-file results (LstHoSoTimKiem), in the place of the document lists while the
        /// search is on case files.
        /// </summary>
        private ListView CreateHoSoList()
        {
            var hoSoList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutFlags(hoSoList, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(hoSoList, new Rectangle(0, 0, 1, 1));
            hoSoList.SetBinding(ListView.ItemsSourceProperty, new Binding("LstHoSoTimKiem"));
            // Inverse of isVanBan, so this list shows exactly when the document result grid is
            // hidden.
            hoSoList.SetBinding(VisualElement.IsVisibleProperty, new Binding("isVanBan", converter: new DaoNguocBoolConverter()));
            hoSoList.Behaviors.Add(new InfiniteScrollBehavior());
            hoSoList.ItemTemplate = new DataTemplate(() =>
            {
                var rows = new StackLayout { Spacing = 2 };
                // Each entry is "path|format". For example, "TenThuTuc|Thủ tục: {0}" binds
                // TenThuTuc and shows it after the prefix. The date entries use the dd/MM/yyyy
                // format.
                foreach (var field in new[] { "SoBienNhan|Số biên nhận: {0}", "NguoiDungTenHoSo|Người nộp: {0}", "TenThuTuc|Thủ tục: {0}",
                    "NgayNhan|Ngày nhận: {0:dd/MM/yyyy}", "NgayHenTra|Ngày hẹn trả: {0:dd/MM/yyyy}", "TinhTrangHoSo|Tình trạng: {0}" })
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, new Binding(field.Split('|')[0], stringFormat: field.Split('|')[1]));
                    rows.Children.Add(label);
                }
                // Each item's label stack is wrapped in a Frame styled by the BoxStyle resource.
                return new ViewCell { View = new Frame { Style = (Style)Application.Current.Resources["BoxStyle"], Content = rows } };
            });
            return hoSoList;
        }

        /// <summary>
        /// The label takes its natural width and the picker fills the rest of the row. displayPath
        /// names the item property shown for each entry. The two-way SelectedItem binding writes
        /// the user's choice back to selectedItemPath.
        /// </summary>
        private Grid CreatePickerRow(string labelText, string itemsSourcePath, string title, string displayPath, string selectedItemPath)
        {
            var rowGrid = new Grid();
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var label = new Label
            {
                Text = labelText,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Bold",
                VerticalTextAlignment = TextAlignment.Center
            };
            rowGrid.Children.Add(label);

            var picker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 5, 0, 5),
                Title = title,
                ItemDisplayBinding = new Binding(displayPath)
            };
            Grid.SetColumn(picker, 1);
            picker.SetBinding(Picker.ItemsSourceProperty, new Binding(itemsSourcePath));
            picker.SetBinding(Picker.SelectedItemProperty, new Binding(selectedItemPath, BindingMode.TwoWay));
            rowGrid.Children.Add(picker);

            return rowGrid;
        }

        /// <summary>
        /// Returns a new recognizer on each call, so every date label and picker gets its own
        /// instance bound to GoPageCalendarView.
        /// </summary>
        private TapGestureRecognizer CreateCalendarTap()
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoPageCalendarView"));
            return tap;
        }
    }
}
