/*
 * Reports whether a bound URL points to a JPG, JPEG or PNG file, returning false for empty,
 * relative or malformed URLs. It can be used directly as a XAML markup extension and converts one
 * way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters.ViewFile
{
    public class IsImageConverter : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A non-string value throws InvalidCastException here and ends in the catch as
                // false.
                string url = (string)value;

                if (!string.IsNullOrEmpty(url))
                {
                    // Only absolute URLs parse; a relative path throws and gives false.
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
            if (extension.ToLower() == ".jpg" || extension.ToLower() == ".jpeg" || extension.ToLower() == ".png")
                    res = true;
            return res;
        }
    }
}
