/*
 * Chooses a text colour for a dashboard value: white for a non-empty value other than "0", black
 * otherwise. ProvideValue returns the converter itself, so it can be used as a XAML markup
 * extension, and it converts one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters.Dashboard
{
    public class CheckTextColorConvert : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string val = value.ToString();
                if (!string.IsNullOrEmpty(val) && val != "0")
                    return Color.White;
                else
                    return Color.Black;
            }
            catch (Exception ex)
            {
                // A null value throws on ToString and ends here, so null shows as black.
                return Color.Black;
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
