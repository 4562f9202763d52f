// Stand-in for FFImageLoading.Forms.CachedImage: an Image (so Source and Aspect stay bindable)
// with the loading options that the app's XAML and code set. No caching or downsampling is done.
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Every option here is only stored as a bindable value and nothing reads it back. So, unlike
    /// the library's CachedImage, the loading and error placeholders are never shown, RetryCount
    /// never retries, and the Transformations, such as a circle crop, are never applied to the
    /// image.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty CacheTypeProperty =
            BindableProperty.Create(nameof(CacheType), typeof(CacheType), typeof(CachedImage), CacheType.All);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty DownsampleWidthProperty =
            BindableProperty.Create(nameof(DownsampleWidth), typeof(double), typeof(CachedImage), 0d);

        public static readonly BindableProperty DownsampleHeightProperty =
            BindableProperty.Create(nameof(DownsampleHeight), typeof(double), typeof(CachedImage), 0d);

        public static readonly BindableProperty DownsampleUseDipUnitsProperty =
            BindableProperty.Create(nameof(DownsampleUseDipUnits), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty BitmapOptimizationsProperty =
            BindableProperty.Create(nameof(BitmapOptimizations), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty RetryCountProperty =
            BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 0);

        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public CacheType CacheType
        {
            get { return (CacheType)GetValue(CacheTypeProperty); }
            set { SetValue(CacheTypeProperty, value); }
        }

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        public double DownsampleWidth
        {
            get { return (double)GetValue(DownsampleWidthProperty); }
            set { SetValue(DownsampleWidthProperty, value); }
        }

        public double DownsampleHeight
        {
            get { return (double)GetValue(DownsampleHeightProperty); }
            set { SetValue(DownsampleHeightProperty, value); }
        }

        public bool DownsampleUseDipUnits
        {
            get { return (bool)GetValue(DownsampleUseDipUnitsProperty); }
            set { SetValue(DownsampleUseDipUnitsProperty, value); }
        }

        public bool BitmapOptimizations
        {
            get { return (bool)GetValue(BitmapOptimizationsProperty); }
            set { SetValue(BitmapOptimizationsProperty, value); }
        }

        public int RetryCount
        {
            get { return (int)GetValue(RetryCountProperty); }
            set { SetValue(RetryCountProperty, value); }
        }

        public ImageSource LoadingPlaceholder
        {
            get { return (ImageSource)GetValue(LoadingPlaceholderProperty); }
            set { SetValue(LoadingPlaceholderProperty, value); }
        }

        public ImageSource ErrorPlaceholder
        {
            get { return (ImageSource)GetValue(ErrorPlaceholderProperty); }
            set { SetValue(ErrorPlaceholderProperty, value); }
        }

        /// <summary>
        /// Pre-created, so XAML property elements and C# collection initialisers add to it.
        /// </summary>
        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
    }
}
