namespace Jalleria.Converters
{
    /// <summary>
    /// Opacity chosen by a bool, e.g. TrueValue="0.3" FalseValue="1" dims a view while true.
    /// </summary>
    public class BooleanToOpacityConverter : BooleanToDoubleConverter
    {
    }
}
