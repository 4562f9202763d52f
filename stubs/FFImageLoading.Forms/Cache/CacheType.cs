// Stand-in for FFImageLoading.Cache.CacheType: where a CachedImage would keep its image.
namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        None,
        Memory,
        Disk,
        All
    }
}
