/*
 * Gives the reverse of the date-is-set test for XAML bindings, and is its own markup extension so
 * a view can use it inline.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters
{
    /// <summary>
    /// The opposite of CheckDateTimeConverter: true while the bound date is not set.
    /// </summary>
    public class CheckDateTimeDaoNguocConverter : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, a non-DateTime value and DateTime.MinValue all count as not set and give true.
            return !(value is DateTime d && d != DateTime.MinValue);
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
