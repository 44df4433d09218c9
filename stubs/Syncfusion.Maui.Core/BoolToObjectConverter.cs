// Stand-in for BoolToObjectConverter of Syncfusion.Maui.Core (not served here).
using System.Globalization;

namespace Syncfusion.Maui.Core.Converters;

/// <summary>
/// Converts true to <see cref="TrueValueObject"/> and anything else to
/// <see cref="FalseValueObject"/>.
/// </summary>
public class BoolToObjectConverter : IValueConverter
{
    public object TrueValueObject { get; set; }

    public object FalseValueObject { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? TrueValueObject : FalseValueObject;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, TrueValueObject);
}
