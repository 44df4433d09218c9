// Stands in for Syncfusion.Maui.Themes.IThemeElement and IParentThemeElement, and for
// Syncfusion.Maui.Graphics.Internals.SemanticsNode.
namespace Syncfusion.Maui.Themes
{
    /// <summary>
    /// An element that is told when the control theme or the common theme changes.
    /// </summary>
    public interface IThemeElement
    {
        void OnControlThemeChanged(string? oldTheme, string? newTheme);

        void OnCommonThemeChanged(string? oldTheme, string? newTheme);
    }

    /// <summary>
    /// A themed element that holds other themed elements.
    /// </summary>
    public interface IParentThemeElement : IThemeElement
    {
    }
}

namespace Syncfusion.Maui.Graphics.Internals
{
    /// <summary>
    /// An accessibility node of a control's drawn content.
    /// </summary>
    public class SemanticsNode
    {
    }
}
