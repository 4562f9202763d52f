// Stand-in for Prism (Prism.Services): the app imports this namespace but uses nothing from it, so it
// holds only this marker to make the namespace exist.
namespace Prism.Services
{
    internal static class NamespaceMarker
    {
    }
}
