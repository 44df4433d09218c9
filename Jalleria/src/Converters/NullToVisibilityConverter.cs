using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Jalleria.Converters
{
    /// <summary>
    /// Shows a view only when its value is there: null or empty text → false, anything else → true.
    /// </summary>
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
