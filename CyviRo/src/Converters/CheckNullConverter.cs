using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters
{
    /// <summary>
    /// True when the bound value is there: not null, and not an empty or blank text.
    /// </summary>
    public class CheckNullConverter : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && !string.IsNullOrWhiteSpace(value.ToString());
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
