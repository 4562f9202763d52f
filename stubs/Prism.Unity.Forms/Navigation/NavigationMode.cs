// Stand-in for Prism (Prism.Navigation.NavigationMode): how a page was reached.
namespace Prism.Navigation
{
    public enum NavigationMode
    {
        Back,
        New,
        Forward,
        Refresh,
    }
}
