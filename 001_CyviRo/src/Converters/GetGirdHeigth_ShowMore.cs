using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters
{
    /// <summary>
    /// The height of the copy popup's second row: 70 while copying is offered (true), else 0.
    /// </summary>
    public class GetGirdHeigth_ShowMore : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new GridLength(value is bool b && b ? 70 : 0);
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
