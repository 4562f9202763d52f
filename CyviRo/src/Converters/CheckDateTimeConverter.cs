using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters
{
    /// <summary>
    /// True when the bound date is set (not null and not DateTime.MinValue, the "cleared" mark).
    /// </summary>
    public class CheckDateTimeConverter : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime d && d != DateTime.MinValue;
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
