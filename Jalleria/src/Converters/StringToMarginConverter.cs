using System;
using System.Globalization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Jalleria.Converters
{
    /// <summary>
    /// Margin of a badge view from its badge text: with a badge shown, the view reaches up and to
    /// the right by the badge's overhang, so the button it wraps stays in line with its neighbours;
    /// with no text there is no margin.
    /// </summary>
    public class StringToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value?.ToString()) ? new Thickness(0) : new Thickness(0, -10, -10, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
