/*
 * Maps a boolean expanded state to the collapse or show-more label text, for one-way binding, and
 * serves as its own XAML markup extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters.Dashboard
{
    public class CheckText_XemThem_ThuGonConvert : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value goes through ToString and bool.Parse, so "True" or "false" work. Null
            // throws NullReferenceException and other text throws FormatException; neither is
            // caught.
            if (bool.Parse(value.ToString()))
            {
                return "Thu gọn";
            }
            else
            {
                return "Xem Thêm";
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
