// Stand-in for Prism (Prism.Commands): the app imports this namespace but uses nothing from it, so it
// holds only this marker to make the namespace exist.
namespace Prism.Commands
{
    internal static class NamespaceMarker
    {
    }
}
