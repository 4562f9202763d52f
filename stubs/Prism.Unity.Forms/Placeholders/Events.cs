// Stand-in for Prism (Prism.Events): the app imports this namespace but uses nothing from it, so it
// holds only this marker to make the namespace exist.
namespace Prism.Events
{
    internal static class NamespaceMarker
    {
    }
}
