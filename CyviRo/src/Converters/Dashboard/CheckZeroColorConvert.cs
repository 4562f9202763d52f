/*
 * Picks a background colour for a dashboard count. The converter parameter chooses red for "QH",
 * cornflower blue for "CH" and light blue otherwise when the value is non-empty and not "0"; zero
 * or empty gives white. It works one way and is its own markup extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CyviRo.Converters.Dashboard
{
    public class CheckZeroColorConvert : Xamarin.Forms.Xaml.IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string val = value.ToString();
                // A null parameter throws here and the catch returns white, the same as a zero
                // count.
                if (parameter.ToString() == "QH")
                {
                    if (!string.IsNullOrEmpty(val) && val != "0")
                        return Color.Red;
                    else
                        return Color.White;
                }
                else if (parameter.ToString() == "CH")
                {
                    if (!string.IsNullOrEmpty(val) && val != "0")
                        return Color.CornflowerBlue;
                    else
                        return Color.White;
                }
                else
                {
                    if (!string.IsNullOrEmpty(val) && val != "0")
                        return Color.LightBlue;
                    else
                        return Color.White;
                }
            }
            catch (Exception ex)
            {
                // Also reached for a null value, so null shows as white.
                return Color.White;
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
