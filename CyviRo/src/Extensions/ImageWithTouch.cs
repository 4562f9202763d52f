/*
 * Keeps finished strokes in a list and unfinished ones keyed by touch id, so several fingers can
 * draw at once. Each touch repaints the whole canvas from those two collections. One routine,
 * Draw, renders both to the screen and to the saved PNG.
 */
using System.Collections.Generic;
using System.IO;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace CyviRo.Extensions
{
    /// <summary>
    /// The annotation pad: every finger's touch draws a stroke in CurrentLineColor. Changing
    /// ClearPath wipes the strokes; setting SavedImagePath writes the drawing there as a PNG of the
    /// pad's size.
    /// </summary>
    public class ImageWithTouch : SKCanvasView
    {
        /// <summary>
        /// Read at every paint, so a change recolours all strokes, old ones included, from the next
        /// repaint on.
        /// </summary>
        public static readonly BindableProperty CurrentLineColorProperty =
            BindableProperty.Create(nameof(CurrentLineColor), typeof(Color), typeof(ImageWithTouch), Color.Black);

        /// <summary>
        /// Only a change of value clears, so a page must flip the flag each time; setting the same
        /// value again wipes nothing.
        /// </summary>
        public static readonly BindableProperty ClearPathProperty =
            BindableProperty.Create(nameof(ClearPath), typeof(bool), typeof(ImageWithTouch), false,
                propertyChanged: (b, o, n) => ((ImageWithTouch)b).Clear());

        /// <summary>
        /// Same rule: setting the same path twice saves once, and null or empty writes nothing.
        /// </summary>
        public static readonly BindableProperty SavedImagePathProperty =
            BindableProperty.Create(nameof(SavedImagePath), typeof(string), typeof(ImageWithTouch), null,
                propertyChanged: (b, o, n) => ((ImageWithTouch)b).Save((string)n));

        private readonly List<SKPath> _strokes = new List<SKPath>();
        /// <summary>
        /// Keyed by touch Id, so each finger extends only its own path.
        /// </summary>
        private readonly Dictionary<long, SKPath> _drawing = new Dictionary<long, SKPath>();

        public ImageWithTouch()
        {
            // Without this, SKCanvasView raises no OnTouch.
            EnableTouchEvents = true;
        }

        public Color CurrentLineColor
        {
            get { return (Color)GetValue(CurrentLineColorProperty); }
            set { SetValue(CurrentLineColorProperty, value); }
        }

        public bool ClearPath
        {
            get { return (bool)GetValue(ClearPathProperty); }
            set { SetValue(ClearPathProperty, value); }
        }

        public string SavedImagePath
        {
            get { return (string)GetValue(SavedImagePathProperty); }
            set { SetValue(SavedImagePathProperty, value); }
        }

        protected override void OnTouch(SKTouchEventArgs e)
        {
            switch (e.ActionType)
            {
                case SKTouchAction.Pressed:
                    var path = new SKPath();
                    path.MoveTo(e.Location);
                    _drawing[e.Id] = path;
                    break;
                case SKTouchAction.Moved:
                    // Moves and releases from a touch that had no Pressed are ignored.
                    if (_drawing.TryGetValue(e.Id, out var moving))
                        moving.LineTo(e.Location);
                    break;
                case SKTouchAction.Released:
                    if (_drawing.TryGetValue(e.Id, out var done))
                    {
                        done.LineTo(e.Location);
                        // The path moves from the unfinished map to the finished list, so it stays
                        // after the finger lifts.
                        _strokes.Add(done);
                        _drawing.Remove(e.Id);
                    }
                    break;
            }
            // Every touch event, even an ignored one, asks for a full repaint.
            InvalidateSurface();
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            Draw(e.Surface.Canvas);
        }

        private void Draw(SKCanvas canvas)
        {
            // Each paint starts from a clear canvas filled with the view's background colour and
            // redraws every stroke.
            canvas.Clear(BackgroundColor.ToSKColor());
            // One paint serves all strokes: width 5, with round caps and joins and antialiasing.
            using (var paint = new SKPaint { Style = SKPaintStyle.Stroke, Color = CurrentLineColor.ToSKColor(), StrokeWidth = 5, StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round, IsAntialias = true })
            {
                foreach (var stroke in _strokes)
                    canvas.DrawPath(stroke, paint);
                // Unfinished strokes are drawn too, so a line shows while the finger is still
                // down.
                foreach (var stroke in _drawing.Values)
                    canvas.DrawPath(stroke, paint);
            }
        }

        private void Clear()
        {
            _strokes.Clear();
            _drawing.Clear();
            InvalidateSurface();
        }

        private void Save(string file)
        {
            // Before layout the size is not positive, so an early save is skipped.
            if (string.IsNullOrEmpty(file) || Width <= 0 || Height <= 0)
                return;
            // The size is truncated to whole units, so a pad of 320.7 by 480 gives a 320 by 480
            // image. File.Create replaces any file already at that path.
            using (var surface = SKSurface.Create(new SKImageInfo((int)Width, (int)Height)))
            {
                Draw(surface.Canvas);
                using (var image = surface.Snapshot())
                using (var png = image.Encode(SKEncodedImageFormat.Png, 100))
                using (var stream = File.Create(file))
                    png.SaveTo(stream);
            }
        }
    }
}
