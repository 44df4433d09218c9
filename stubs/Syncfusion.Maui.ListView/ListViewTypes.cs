// Stand-in for the event arguments, enums and layout of Syncfusion.Maui.ListView (not served here)
// that the app names.
namespace Syncfusion.Maui.ListView;

public enum ItemType
{
    Record,
    GroupHeader
}

public enum AutoFitMode
{
    None,
    Height,
    DynamicHeight
}

public enum SelectionMode
{
    None,
    Single,
    Multiple
}

/// <summary>
/// The number of columns the app asks for; this list stacks its rows in one column.
/// </summary>
public class GridLayout
{
    public int SpanCount { get; set; }
}

public class ItemTappedEventArgs : EventArgs
{
    internal ItemTappedEventArgs(ItemType itemType, object dataItem)
    {
        ItemType = itemType;
        DataItem = dataItem;
    }

    public ItemType ItemType { get; }

    public object DataItem { get; }
}

/// <summary>
/// Raised before a row swipes; setting <see cref="Cancel"/> keeps the row in place.
/// </summary>
public class SwipeStartingEventArgs : EventArgs
{
    internal SwipeStartingEventArgs(object dataItem)
    {
        DataItem = dataItem;
    }

    public object DataItem { get; }

    public bool Cancel { get; set; }
}

public class SwipeEndedEventArgs : EventArgs
{
    internal SwipeEndedEventArgs(object dataItem, double offset)
    {
        DataItem = dataItem;
        Offset = offset;
    }

    public object DataItem { get; }

    public double Offset { get; }
}
