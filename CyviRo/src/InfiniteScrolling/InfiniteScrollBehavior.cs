using System.Collections;
using Xamarin.Forms;

namespace CyviRo.InfiniteScrolling
{
    /// <summary>
    /// On a ListView: when its last row appears, asks its items (an IInfiniteScrollLoader) for the
    /// next page.
    /// </summary>
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        protected override void OnAttachedTo(ListView list)
        {
            base.OnAttachedTo(list);
            list.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView list)
        {
            list.ItemAppearing -= OnItemAppearing;
            base.OnDetachingFrom(list);
        }

        private async void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var list = (ListView)sender;
            if (list.ItemsSource is IInfiniteScrollLoader loader && list.ItemsSource is IList items
                && loader.CanLoadMore && items.Count > 0 && Equals(items[items.Count - 1], e.Item))
                await loader.LoadMoreAsync();
        }
    }
}
