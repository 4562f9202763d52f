// Stand-in for Prism (Prism.AppModel): the app imports this namespace but uses nothing from it, so it
// holds only this marker to make the namespace exist.
namespace Prism.AppModel
{
    internal static class NamespaceMarker
    {
    }
}
