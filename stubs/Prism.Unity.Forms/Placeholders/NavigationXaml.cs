// Stand-in for Prism (Prism.Navigation.Xaml): the app imports this namespace but uses nothing from it, so it
// holds only this marker to make the namespace exist.
namespace Prism.Navigation.Xaml
{
    internal static class NamespaceMarker
    {
    }
}
