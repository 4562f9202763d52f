/*
 * Reports whether a bound URL ends in an MP4 extension, returning false for empty, relative or
 * malformed URLs. It converts one way and returns itself as a XAML markup extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters.ViewFile
{
    public class IsVideoConverter : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A non-string value fails this cast and the catch returns false.
                string url = (string)value;

                if (!string.IsNullOrEmpty(url))
                {
                    var uri = new Uri(url);

                    string extension = System.IO.Path.GetExtension(uri.AbsoluteUri);

                    return Extensions(extension);
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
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

        bool Extensions(string extension)
        {
            var res = false;
            // Case is ignored by lowering first; only ".mp4" counts as video.
            if (extension.ToLower() == ".mp4")
                res = true;
            return res;
        }
    }
}
