// Stand-in for the PanCardView.EventArgs namespace: the app only imports it, so this placeholder
// just makes the namespace exist.
namespace PanCardView.EventArgs
{
    internal static class EventArgsNamespace
    {
    }
}
