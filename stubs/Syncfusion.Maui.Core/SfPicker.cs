// Stand-in for SfPicker and PickerColumn of Syncfusion.Maui.Picker (not served here): a header
// over one MAUI Picker per column.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.Maui.Picker;

/// <summary>
/// Shows each of its <see cref="Columns"/> as a Picker over the column's ItemsSource; choosing an
/// item sets the column's SelectedItem. The columns take the picker's BindingContext.
/// </summary>
public class SfPicker : ContentView
{
    private readonly Label headerLabel = new();
    private readonly HorizontalStackLayout columnViews = new();
    private PickerHeaderView headerView;

    public SfPicker()
    {
        Columns.CollectionChanged += OnColumnsChanged;
        Content = new VerticalStackLayout { headerLabel, columnViews };
    }

    public ObservableCollection<PickerColumn> Columns { get; } = new();

    public PickerHeaderView HeaderView
    {
        get => headerView;
        set
        {
            headerView = value;
            headerLabel.Text = value?.Text;
        }
    }

    public PickerTextStyle SelectedTextStyle { get; set; }

    public PickerSelectionView SelectionView { get; set; }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (var column in Columns)
        {
            SetInheritedBindingContext(column, BindingContext);
        }
    }

    private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        columnViews.Clear();
        foreach (var column in Columns)
        {
            SetInheritedBindingContext(column, BindingContext);
            var picker = new Microsoft.Maui.Controls.Picker();
            picker.SetBinding(Microsoft.Maui.Controls.Picker.ItemsSourceProperty, new Binding(nameof(PickerColumn.ItemsSource), source: column));
            picker.SetBinding(Microsoft.Maui.Controls.Picker.SelectedItemProperty, new Binding(nameof(PickerColumn.SelectedItem), BindingMode.TwoWay, source: column));
            columnViews.Add(picker);
        }
    }
}

/// <summary>
/// One column of an <see cref="SfPicker"/>: its items and the chosen one.
/// </summary>
public class PickerColumn : BindableObject
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PickerColumn));

    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PickerColumn), null, BindingMode.TwoWay);

    public IList ItemsSource
    {
        get => (IList)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }
}
