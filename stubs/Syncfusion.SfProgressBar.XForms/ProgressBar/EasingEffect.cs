// Stand-in for Syncfusion.XForms.ProgressBar.EasingEffect: how the bar would animate to a new value.
namespace Syncfusion.XForms.ProgressBar
{
    public enum EasingEffect
    {
        Linear,
        SinInOut
    }
}
