// Stand-in for the text style and the header, footer and selection settings of
// Syncfusion.Maui.Picker (not served here).
namespace Syncfusion.Maui.Picker;

public class PickerTextStyle
{
    public double FontSize { get; set; }

    public FontAttributes FontAttributes { get; set; }

    public Color TextColor { get; set; }
}

/// <summary>
/// The title shown above the picker.
/// </summary>
public class PickerHeaderView
{
    public string Text { get; set; }

    public double Height { get; set; }

    public Brush Background { get; set; }

    public PickerTextStyle TextStyle { get; set; }
}

/// <summary>
/// The texts of the OK and Cancel buttons under the picker, and whether OK shows.
/// </summary>
public class PickerFooterView
{
    public bool ShowOkButton { get; set; } = true;

    public string OkButtonText { get; set; }

    public string CancelButtonText { get; set; }

    public double Height { get; set; }

    public PickerTextStyle TextStyle { get; set; }
}

/// <summary>
/// How the chosen row is marked.
/// </summary>
public class PickerSelectionView
{
    public CornerRadius CornerRadius { get; set; }

    public Color Stroke { get; set; }

    public Thickness Padding { get; set; }

    public Brush Background { get; set; }
}
