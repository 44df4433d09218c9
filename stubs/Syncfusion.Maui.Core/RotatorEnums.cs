// Stand-in for the rotator settings enums of Syncfusion.Maui.Core (not served here).
namespace Syncfusion.Maui.Core.Rotator;

public enum NavigationDirection
{
    Horizontal,
    Vertical
}

public enum NavigationStripPosition
{
    Bottom
}

public enum DotsPlacement
{
    Default,
    OutSide
}
