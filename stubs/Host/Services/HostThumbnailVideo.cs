// Stand-in for the Android head's IThumbnailVideo, which takes a frame of the video: no video
// decoder here, so the thumbnail is a PNG drawn with SkiaSharp (a dark frame with a play mark)
// beside the video, named after it.
using System.IO;
using CyviRo.Interfaces;
using SkiaSharp;
using Xamarin.Forms;

namespace CyviRo.Host.Services
{
    public class HostThumbnailVideo : IThumbnailVideo
    {
        public ImageSource GenerateThumbImage(string url, long usecond)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(url) + "_thumb.png");
            using (var bitmap = new SKBitmap(160, 90))
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { Color = SKColors.White, IsAntialias = true })
            using (var play = new SKPath())
            {
                canvas.Clear(new SKColor(40, 40, 40));
                play.MoveTo(65, 25);
                play.LineTo(105, 45);
                play.LineTo(65, 65);
                play.Close();
                canvas.DrawPath(play, paint);
                using (var data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100))
                using (var file = File.Create(path))
                    data.SaveTo(file);
            }
            return ImageSource.FromFile(path);
        }
    }
}
