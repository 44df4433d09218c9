using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Jalleria.Converters
{
    /// <summary>
    /// The opposite of a bool, both ways: true → false, false or no value → true.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is not true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is not true;
        }
    }
}
