/*
 * Contract for loading the next batch, with a flag saying whether more can load.
 */
using System.Threading.Tasks;

namespace CyviRo.InfiniteScrolling
{
    public interface IInfiniteScrollLoader
    {
        Task LoadMoreAsync();
        bool CanLoadMore { get; }
    }
}
