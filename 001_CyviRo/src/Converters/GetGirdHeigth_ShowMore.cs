using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters
{
    /// <summary>
    /// Height of the message menu's second row: as high as the first (70) when the message can be
    /// copied, none otherwise.
    /// </summary>
    public class GetGirdHeigth_ShowMore : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool show && show ? new GridLength(70) : new GridLength(0);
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
