// Stand-in for SfDatePicker of Syncfusion.Maui.Picker (not served here): a date dialog built from a
// MAUI DatePicker with OK and Cancel buttons.
namespace Syncfusion.Maui.Picker;

/// <summary>
/// While open it shows its header, a DatePicker limited to
/// <see cref="MinimumDate"/>..<see cref="MaximumDate"/> and the footer's Cancel and OK buttons;
/// closed, it shows nothing. Choosing a date sets <see cref="SelectedDate"/> and raises
/// <see cref="SelectionChanged"/>; the buttons raise <see cref="CancelButtonClicked"/> and
/// <see cref="OkButtonClicked"/>.
/// </summary>
public class SfDatePicker : ContentView
{
    public static readonly BindableProperty SelectedDateProperty =
        BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfDatePicker));

    public static readonly BindableProperty MinimumDateProperty =
        BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(SfDatePicker), new DateTime(1900, 1, 1));

    public static readonly BindableProperty MaximumDateProperty =
        BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(SfDatePicker), new DateTime(2100, 12, 31));

    public static readonly BindableProperty IsOpenProperty =
        BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfDatePicker), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => ((SfDatePicker)bindable).UpdateContent());

    public event EventHandler<DatePickerSelectionChangedEventArgs> SelectionChanged;

    public event EventHandler OkButtonClicked;

    public event EventHandler CancelButtonClicked;

    public DateTime? SelectedDate
    {
        get => (DateTime?)GetValue(SelectedDateProperty);
        set => SetValue(SelectedDateProperty, value);
    }

    public DateTime MinimumDate
    {
        get => (DateTime)GetValue(MinimumDateProperty);
        set => SetValue(MinimumDateProperty, value);
    }

    public DateTime MaximumDate
    {
        get => (DateTime)GetValue(MaximumDateProperty);
        set => SetValue(MaximumDateProperty, value);
    }

    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    public PickerMode Mode { get; set; }

    public PickerDateFormat Format { get; set; }

    public PickerTextStyle TextStyle { get; set; }

    public DatePickerColumnHeaderView ColumnHeaderView { get; set; }

    public PickerHeaderView HeaderView { get; set; }

    public PickerFooterView FooterView { get; set; }

    public PickerSelectionView SelectionView { get; set; }

    public void Show() => IsOpen = true;

    public void Dismiss() => IsOpen = false;

    private void UpdateContent()
    {
        if (!IsOpen)
        {
            Content = null;
            return;
        }

        // The lowest minimum comes first, so that neither limit is ever set outside the other.
        var datePicker = new DatePicker { MinimumDate = DateTime.MinValue, Format = Format.ToString().Replace('_', '/') };
        datePicker.MaximumDate = MaximumDate;
        datePicker.MinimumDate = MinimumDate;
        datePicker.Date = SelectedDate ?? DateTime.Today;
        datePicker.DateSelected += (sender, e) =>
        {
            SelectedDate = e.NewDate;
            SelectionChanged?.Invoke(this, new DatePickerSelectionChangedEventArgs(e.NewDate));
        };

        var cancelButton = new Button { Text = FooterView?.CancelButtonText ?? "Cancel" };
        cancelButton.Clicked += OnCancelButtonClicked;
        var okButton = new Button { Text = FooterView?.OkButtonText ?? "OK", IsVisible = FooterView?.ShowOkButton ?? true };
        okButton.Clicked += OnOkButtonClicked;

        Content = new VerticalStackLayout
        {
            new Label { Text = HeaderView?.Text },
            datePicker,
            new HorizontalStackLayout { cancelButton, okButton }
        };
    }

    private void OnCancelButtonClicked(object sender, EventArgs e) => CancelButtonClicked?.Invoke(this, EventArgs.Empty);

    private void OnOkButtonClicked(object sender, EventArgs e) => OkButtonClicked?.Invoke(this, EventArgs.Empty);
}

public class DatePickerSelectionChangedEventArgs : EventArgs
{
    internal DatePickerSelectionChangedEventArgs(DateTime? newValue)
    {
        NewValue = newValue;
    }

    public DateTime? NewValue { get; }
}

/// <summary>
/// The day, month and year column titles.
/// </summary>
public class DatePickerColumnHeaderView
{
    public string DayHeaderText { get; set; }

    public string MonthHeaderText { get; set; }

    public string YearHeaderText { get; set; }

    public PickerTextStyle TextStyle { get; set; }
}

public enum PickerMode
{
    Default,
    Dialog
}

/// <summary>
/// The order of day, month and year; the date shows them with '/' between.
/// </summary>
public enum PickerDateFormat
{
    dd_MM_yyyy
}
