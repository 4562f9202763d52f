// Stand-in for SkiaSharp.Views.Forms.ISKCanvasViewController: what the platform's renderer calls on
// the canvas view; here, the touches it reports.
namespace SkiaSharp.Views.Forms
{
    public interface ISKCanvasViewController
    {
        void OnTouch(SKTouchEventArgs e);
    }
}
