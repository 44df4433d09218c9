// Stand-in for the Alignment enum of Syncfusion.Maui.Core (not served here): where a button's
// icon sits.
namespace Syncfusion.Maui.Core;

public enum Alignment
{
    Left,
    Top,
    Right,
    Bottom
}
