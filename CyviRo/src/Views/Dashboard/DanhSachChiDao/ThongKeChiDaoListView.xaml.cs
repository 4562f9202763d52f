/*
 * Builds the statistics page in code: bound flags switch between the loading indicator,
 * empty-result view and list, and a copy overlay is layered above everything.
 */
using CyviRo.Converters;
using CyviRo.CustomCell.Partial;
using CyviRo.Extensions;
using CyviRo.InfiniteScrolling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThongKeChiDaoListView : ContentPage
    {
        /// <summary>
        /// Assigned in InitializeComponent; the row and attachment templates use it as their
        /// binding source to reach the page's view model commands.
        /// </summary>
        private ListView list;

        /// <summary>
        /// Builds the whole page in code; the copy overlay is added last so it covers everything.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Danh sách thống kê chỉ đạo";

            var homeItem = new ToolbarItem { Icon = "ic_home_white_filled.png" };
            homeItem.SetBinding(MenuItem.CommandProperty, "GoHomeCommand");
            ToolbarItems.Add(homeItem);

            var rootLayout = new AbsoluteLayout();
            CompressedLayout.SetIsHeadless(rootLayout, true);

            var grid = new Grid { RowSpacing = 0 };
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 0, 1, 1));
            grid.Style = (Style)Application.Current.Resources["GridVPTT"];
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var noResultView = new KhongCoKetQuaView();
            Grid.SetRow(noResultView, 1);
            noResultView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHaveData", converter: new DaoNguocBoolConverter()));
            grid.Children.Add(noResultView);

            var activityView = new ActivityView { Margin = new Thickness(0) };
            Grid.SetRow(activityView, 1);
            activityView.SetBinding(ActivityView.IsRunningActivityProperty, "IsLoadingInit");
            activityView.SetBinding(VisualElement.IsVisibleProperty, "IsLoadingInit");
            grid.Children.Add(activityView);

            list = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            list.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "DanhSachChiDao");
            Grid.SetRow(list, 2);
            list.SetBinding(VisualElement.IsVisibleProperty, "IsHaveData");
            list.Behaviors.Add(new InfiniteScrollBehavior());
            list.ItemTemplate = new DataTemplate(LoadChiDaoItemTemplate);
            grid.Children.Add(list);

            var loadingMoreView = new Activity_ListView();
            Grid.SetRow(loadingMoreView, 3);
            loadingMoreView.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            grid.Children.Add(loadingMoreView);

            rootLayout.Children.Add(grid);

            var modalCopy = new ModalCopy
            {
                BackgroundColor = new Color(144 / 255d, 144 / 255d, 144 / 255d, 192 / 255d)
            };
            modalCopy.SetBinding(VisualElement.IsVisibleProperty, "IsModalCopy");
            AbsoluteLayout.SetLayoutBounds(modalCopy, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(modalCopy, AbsoluteLayoutFlags.All);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClickCloseModalCopy");
            modalCopy.GestureRecognizers.Add(closeTap);
            rootLayout.Children.Add(modalCopy);

            Content = rootLayout;
        }
    }
}
