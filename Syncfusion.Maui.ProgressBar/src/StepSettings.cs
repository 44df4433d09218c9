namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// How the steps of one status look: marker fill, stroke and mark, and text colour.
/// </summary>
public class StepSettings : Element
{
    public static readonly BindableProperty ContentFillColorProperty = BindableProperty.Create(
        nameof(ContentFillColor),
        typeof(Color),
        typeof(StepSettings),
        null,
        propertyChanged: OnStepSettingsPropertyChanged);

    public static readonly BindableProperty ContentTypeProperty = BindableProperty.Create(
        nameof(ContentType),
        typeof(StepContentType),
        typeof(StepSettings),
        StepContentType.None,
        propertyChanged: OnStepSettingsPropertyChanged);

    public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(
        nameof(Background),
        typeof(Brush),
        typeof(StepSettings),
        null,
        propertyChanged: OnStepSettingsPropertyChanged);

    public static readonly BindableProperty StrokeProperty = BindableProperty.Create(
        nameof(Stroke),
        typeof(Color),
        typeof(StepSettings),
        null,
        propertyChanged: OnStepSettingsPropertyChanged);

    public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(
        nameof(TextStyle),
        typeof(StepTextStyle),
        typeof(StepSettings),
        null,
        propertyChanged: OnStepSettingsPropertyChanged);

    /// <summary>
    /// Raised when any of the settings changes, so that the control restyles the steps of this
    /// status.
    /// </summary>
    public event EventHandler? StepProgressBarPropertyChanged;

    /// <summary>
    /// Colour of the tick or dot inside the marker.
    /// </summary>
    public Color ContentFillColor { get => (Color)GetValue(ContentFillColorProperty); set => SetValue(ContentFillColorProperty, value); }

    public StepContentType ContentType { get => (StepContentType)GetValue(ContentTypeProperty); set => SetValue(ContentTypeProperty, value); }

    /// <summary>
    /// Fill of the marker, and of the connector bar that leaves a step of this status.
    /// </summary>
    public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }

    public Color Stroke { get => (Color)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }

    public StepTextStyle TextStyle { get => (StepTextStyle)GetValue(TextStyleProperty); set => SetValue(TextStyleProperty, value); }

    private static void OnStepSettingsPropertyChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        ((StepSettings)bindable).StepProgressBarPropertyChanged?.Invoke(bindable, EventArgs.Empty);
    }
}

/// <summary>
/// Text colour of a step's primary and secondary texts, or of the tooltip text.
/// </summary>
public class StepTextStyle : BindableObject
{
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor),
        typeof(Color),
        typeof(StepTextStyle),
        null);

    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
}
