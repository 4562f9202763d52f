/*
 * Contract that exposes a LoadingMore event and whether a load is in progress.
 */
using System;

namespace CyviRo.InfiniteScrolling
{
    public interface IInfiniteScrollLoading
    {
        event EventHandler<LoadingMoreEventArgs> LoadingMore;
        bool IsLoadingMore { get; }
    }
}
