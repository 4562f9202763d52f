// Stand-in for SkiaSharp.Views.Forms.SKTouchAction: the stages of a touch.
namespace SkiaSharp.Views.Forms
{
    public enum SKTouchAction
    {
        Pressed,
        Moved,
        Released
    }
}
