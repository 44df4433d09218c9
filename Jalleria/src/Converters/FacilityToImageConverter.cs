using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Jalleria.Converters
{
    /// <summary>
    /// Icon of a lounge facility code, named after the code in lower case, e.g. "WIFI" → wifi.png.
    /// </summary>
    public class FacilityToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not string code || string.IsNullOrWhiteSpace(code))
                return null;
            return ImageSource.FromFile(code.Trim().ToLowerInvariant() + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
