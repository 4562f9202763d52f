/*
 * Builds the page in code: four category buttons, a list that loads more as it scrolls, loading
 * and empty-result views, and a copy overlay, all bound to view-model properties.
 */
using System;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using CyviRo.Extensions;
using CyviRo.InfiniteScrolling;
using CyviRo.Converters;
using CyviRo.CustomCell.Partial;

namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
	public partial class DanhSachVanBanView : ContentPage
	{
        /// <summary>
        /// Each button runs the bound ClickModule command with its parameter "1" to "4" and also
        /// raises its own Clicked handler.
        /// </summary>
        private Button btnxuly;
        private Button btnphoihop;
        private Button btntheodoi;
        private Button btndauxuly;
        private ListView list;

        private void InitializeComponent()
        {
            Title = "Danh sách văn bản";

            var root = new AbsoluteLayout();
            CompressedLayout.SetIsHeadless(root, true);

            var grid = new Grid { RowSpacing = 0 };
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 0, 1, 1));
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Thanh phân loại
            var frame = new Frame { Padding = new Thickness(0) };
            frame.SetBinding(VisualElement.IsVisibleProperty, "IsPhuluc");

            var scroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Padding = new Thickness(5)
            };

            var buttonGrid = new Grid { Padding = new Thickness(0) };
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });

            btnxuly = new Button
            {
                StyleId = "btnxuly",
                Text = "Xử lý",
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                CommandParameter = "1"
            };
            btnxuly.SetBinding(Button.CommandProperty, "ClickModule");
            btnxuly.Clicked += Xuly_Clicked;
            buttonGrid.Children.Add(btnxuly);

            btnphoihop = new Button
            {
                StyleId = "btnphoihop",
                Text = "Phối hợp",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0),
                TextColor = Color.White,
                CommandParameter = "2"
            };
            Grid.SetColumn(btnphoihop, 1);
            btnphoihop.SetBinding(Button.CommandProperty, "ClickModule");
            btnphoihop.Clicked += btnphoihop_Clicked;
            buttonGrid.Children.Add(btnphoihop);

            btntheodoi = new Button
            {
                StyleId = "btntheodoi",
                Text = "Theo dõi",
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                CommandParameter = "3"
            };
            Grid.SetColumn(btntheodoi, 2);
            btntheodoi.SetBinding(Button.CommandProperty, "ClickModule");
            btntheodoi.Clicked += btntheodoi_Clicked;
            buttonGrid.Children.Add(btntheodoi);

            btndauxuly = new Button
            {
                StyleId = "btndauxuly",
                Text = "Đã xử lý",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0),
                TextColor = Color.White,
                CommandParameter = "4"
            };
            Grid.SetColumn(btndauxuly, 3);
            btndauxuly.SetBinding(Button.CommandProperty, "ClickModule");
            btndauxuly.Clicked += btndauxuly_Clicked;
            buttonGrid.Children.Add(btndauxuly);

            scroll.Content = buttonGrid;
            frame.Content = scroll;
            grid.Children.Add(frame);

            // Không có kết quả
            var noResult = new KhongCoKetQuaView();
            Grid.SetRow(noResult, 1);
            noResult.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHaveData", converter: new DaoNguocBoolConverter()));
            grid.Children.Add(noResult);

            var activity = new ActivityView { Margin = new Thickness(0) };
            Grid.SetRow(activity, 1);
            activity.SetBinding(ActivityView.IsRunningActivityProperty, "IsLoadingInit");
            activity.SetBinding(VisualElement.IsVisibleProperty, "IsLoadingInit");
            grid.Children.Add(activity);

            // Danh sách văn bản
            list = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "list",
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            list.SetBinding(ListView.ItemsSourceProperty, "DanhSachVanBan");
            Grid.SetRow(list, 2);
            list.SetBinding(VisualElement.IsVisibleProperty, "IsHaveData");
            list.Behaviors.Add(new InfiniteScrollBehavior());
            list.ItemTemplate = new DataTemplate(LoadItemTemplate);
            grid.Children.Add(list);

            var activityList = new Activity_ListView();
            Grid.SetRow(activityList, 3);
            activityList.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            grid.Children.Add(activityList);

            root.Children.Add(grid);

            // Modal copy
            var modalCopy = new ModalCopy
            {
                BackgroundColor = Color.FromHex("#C0909090")
            };
            modalCopy.SetBinding(VisualElement.IsVisibleProperty, "IsModalCopy");
            AbsoluteLayout.SetLayoutBounds(modalCopy, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(modalCopy, AbsoluteLayoutFlags.All);
            var tapClose = new TapGestureRecognizer();
            tapClose.SetBinding(TapGestureRecognizer.CommandProperty, "ClickCloseModalCopy");
            modalCopy.GestureRecognizers.Add(tapClose);
            root.Children.Add(modalCopy);

            Content = root;
        }
    }
}
