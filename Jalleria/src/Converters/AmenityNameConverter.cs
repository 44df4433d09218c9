using System;
using System.Globalization;
using Jalleria.Models.Airports;
using Microsoft.Maui.Controls;

namespace Jalleria.Converters
{
    /// <summary>
    /// Display name of a lounge amenity code from AmenityMappings, e.g. "WIFI" → "Wi-Fi"; a code
    /// not listed there is shown as it is.
    /// </summary>
    public class AmenityNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string code && AmenityMappings.DisplayNames.TryGetValue(code, out var name))
                return name;
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
