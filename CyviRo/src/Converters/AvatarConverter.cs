using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace CyviRo.Converters
{
    /// <summary>
    /// Avatar to image: an address loads from the web, a file name such as "profile.png" from the
    /// app's images, and anything else is read as base64 image data.
    /// </summary>
    public class AvatarConverter : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string avatar = value as string;
            if (string.IsNullOrEmpty(avatar))
                return ImageSource.FromFile("profile.png");
            if (Uri.TryCreate(avatar, UriKind.Absolute, out Uri uri) && uri.Scheme.StartsWith("http"))
                return ImageSource.FromUri(uri);
            if (avatar.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || avatar.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
                return ImageSource.FromFile(avatar);
            try
            {
                byte[] bytes = System.Convert.FromBase64String(avatar);
                return ImageSource.FromStream(() => new MemoryStream(bytes));
            }
            catch (FormatException)
            {
                return ImageSource.FromFile("profile.png");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
