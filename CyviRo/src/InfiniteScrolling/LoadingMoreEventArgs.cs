/*
 * Event data telling handlers whether a load-more operation has started or has finished.
 */
using System;

namespace CyviRo.InfiniteScrolling
{
    public class LoadingMoreEventArgs : EventArgs
    {
        public LoadingMoreEventArgs(bool isLoadingMore)
        {
            IsLoadingMore = isLoadingMore;
        }

        public bool IsLoadingMore { get; }
    }
}
