// Stand-in for SfComboBox of Syncfusion.Maui.Inputs (not served here): a MAUI Picker that shows
// each item's DisplayMemberPath and reports a new choice through SelectionChanged.
namespace Syncfusion.Maui.Inputs;

/// <summary>
/// A Picker over ItemsSource. Choosing an item sets SelectedItem and <see cref="SelectedValue"/>
/// (the item itself) and raises <see cref="SelectionChanged"/>.
/// </summary>
public class SfComboBox : Microsoft.Maui.Controls.Picker
{
    private string displayMemberPath;

    public SfComboBox()
    {
        SelectedIndexChanged += (sender, e) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
    }

    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    /// <summary>
    /// The path of the property that names each item.
    /// </summary>
    public string DisplayMemberPath
    {
        get => displayMemberPath;
        set
        {
            displayMemberPath = value;
            ItemDisplayBinding = new Binding(value);
        }
    }

    public object SelectedValue => SelectedItem;
}

public class SelectionChangedEventArgs : EventArgs
{
}
