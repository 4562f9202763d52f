using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace CyviRo.InfiniteScrolling
{
    /// <summary>
    /// A list that fetches its next page when the view reaches its end: OnCanLoadMore says whether
    /// there is one, OnLoadMore fetches it, and its rows are added at the end.
    /// </summary>
    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader, IInfiniteScrollLoading
    {
        private bool isLoadingMore;

        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        public Func<bool> OnCanLoadMore { get; set; }

        public event EventHandler<LoadingMoreEventArgs> LoadingMore;

        public bool CanLoadMore => OnCanLoadMore?.Invoke() ?? true;

        public bool IsLoadingMore
        {
            get { return isLoadingMore; }
            private set
            {
                isLoadingMore = value;
                LoadingMore?.Invoke(this, new LoadingMoreEventArgs(value));
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        public async Task LoadMoreAsync()
        {
            if (IsLoadingMore || OnLoadMore == null)
                return;
            IsLoadingMore = true;
            try
            {
                var items = await OnLoadMore();
                if (items != null)
                    AddRange(items);
            }
            finally
            {
                IsLoadingMore = false;
            }
        }
    }
}
