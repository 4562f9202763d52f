// Stand-in for SkiaSharp.Views.Forms.SKCanvasView: when the view gets a size, or InvalidateSurface is
// called, it makes a real SkiaSharp surface of that size, raises PaintSurface for the handlers to
// draw on it, and keeps the drawn pixels so a host or test can read them with Snapshot(). A touch
// that the platform (the host) reports through ISKCanvasViewController reaches OnTouch while
// EnableTouchEvents is on.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View, ISKCanvasViewController
    {
        private readonly object _gate = new object();
        private SKBitmap _lastDrawn;

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Draws again at the view's current size (one pixel per unit); does nothing while the view
        /// has no size.
        /// </summary>
        public void InvalidateSurface()
        {
            int width = (int)Math.Ceiling(Width);
            int height = (int)Math.Ceiling(Height);
            if (width <= 0 || height <= 0)
            {
                return;
            }

            var info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using (var surface = SKSurface.Create(info))
            {
                if (surface == null)
                {
                    return;
                }

                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();

                var bitmap = new SKBitmap(info);
                surface.ReadPixels(info, bitmap.GetPixels(), bitmap.RowBytes, 0, 0);
                lock (_gate)
                {
                    _lastDrawn?.Dispose();
                    _lastDrawn = bitmap;
                }
            }
        }

        /// <summary>
        /// A copy of the last drawn picture, owned by the caller, or null before the first drawing.
        /// </summary>
        public SKImage Snapshot()
        {
            lock (_gate)
            {
                return _lastDrawn == null ? null : SKImage.FromBitmap(_lastDrawn);
            }
        }

        public bool EnableTouchEvents { get; set; }

        protected virtual void OnTouch(SKTouchEventArgs e)
        {
        }

        void ISKCanvasViewController.OnTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
            {
                OnTouch(e);
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
