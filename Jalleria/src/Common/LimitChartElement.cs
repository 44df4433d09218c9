namespace Jalleria.Common
{
    /// <summary>
    /// One slice of the home limit chart; TypeLimit is "Limit" or "UsedLimit".
    /// </summary>
    public class LimitChartElement
    {
        public long Amount { get; set; }
        public string TypeLimit { get; set; }
    }
}
