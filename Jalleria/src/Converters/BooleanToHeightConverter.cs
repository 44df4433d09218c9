namespace Jalleria.Converters
{
    /// <summary>
    /// Height chosen by a bool, e.g. TrueValue="60" FalseValue="0" shows a row only while true.
    /// </summary>
    public class BooleanToHeightConverter : BooleanToDoubleConverter
    {
    }
}
