/*
 * Contract that decides, from the current item, whether more items should be loaded.
 */
using System;

namespace CyviRo.InfiniteScrolling
{
    public interface IInfiniteScrollDetector
    {
        bool ShouldLoadMore(Object currentItem);
    }
}
