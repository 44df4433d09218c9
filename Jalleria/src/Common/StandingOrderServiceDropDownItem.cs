namespace Jalleria.Common
{
    /// <summary>
    /// A service a standing order can pay, as offered in the standing-order drop-down.
    /// </summary>
    public class StandingOrderServiceDropDownItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
