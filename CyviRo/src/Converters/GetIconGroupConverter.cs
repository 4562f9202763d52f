using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters
{
    /// <summary>
    /// The icon of a personal group by its groupId (the unit-wide group -1 has its own).
    /// </summary>
    public class GetIconGroupConverter : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return App._common.GetIconGroup("2", System.Convert.ToInt64(value ?? 0));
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
