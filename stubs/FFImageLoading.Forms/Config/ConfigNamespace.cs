// Stand-in for the FFImageLoading.Config namespace: the app only imports it, so this placeholder
// just makes the namespace exist.
namespace FFImageLoading.Config
{
    internal static class ConfigNamespace
    {
    }
}
