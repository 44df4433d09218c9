using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Jalleria.Converters
{
    /// <summary>
    /// A number chosen by a bool: TrueValue for true, FalseValue for false or no value.
    /// </summary>
    public abstract class BooleanToDoubleConverter : IValueConverter
    {
        public double TrueValue { get; set; }

        public double FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
