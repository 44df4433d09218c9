using System;
using System.Globalization;
using System.Linq;
using Microsoft.Maui.Controls;

namespace Jalleria.Converters
{
    /// <summary>
    /// True only when every bound value is true, e.g. a button enabled by two conditions at once.
    /// </summary>
    public class AndBooleanConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.All(value => value is true);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
