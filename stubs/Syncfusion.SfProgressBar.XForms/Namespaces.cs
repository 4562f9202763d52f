// Stand-in for the Syncfusion.XForms.Buttons and Syncfusion.SfProgressBar.XForms namespaces: the app
// only imports them, so these placeholders just make the namespaces exist.
namespace Syncfusion.XForms.Buttons
{
    internal static class ButtonsNamespace
    {
    }
}

namespace Syncfusion.SfProgressBar.XForms
{
    internal static class SfProgressBarNamespace
    {
    }
}
