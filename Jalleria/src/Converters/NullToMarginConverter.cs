using System;
using System.Globalization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Jalleria.Converters
{
    /// <summary>
    /// Margin of a list row's text: a row without an installment badge (null or empty text) is
    /// padded above and below, a row with one only above, since the badge sits under the text.
    /// </summary>
    public class NullToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value?.ToString()) ? new Thickness(0, 10) : new Thickness(0, 10, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
