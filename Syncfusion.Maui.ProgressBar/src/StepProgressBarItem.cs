namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// One step of the ItemsSource: its texts and, in place of the mark, an optional image.
/// </summary>
public class StepProgressBarItem : Element
{
    public static readonly BindableProperty PrimaryTextProperty = BindableProperty.Create(
        nameof(PrimaryText),
        typeof(string),
        typeof(StepProgressBarItem),
        null,
        propertyChanged: OnStepProgressBarItemPropertyChanged);

    public static readonly BindableProperty SecondaryTextProperty = BindableProperty.Create(
        nameof(SecondaryText),
        typeof(string),
        typeof(StepProgressBarItem),
        null,
        propertyChanged: OnStepProgressBarItemPropertyChanged);

    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
        nameof(ImageSource),
        typeof(ImageSource),
        typeof(StepProgressBarItem),
        null,
        propertyChanged: OnStepProgressBarItemPropertyChanged);

    /// <summary>
    /// Raised when the text or the image changes, so that the control updates this step.
    /// </summary>
    public event EventHandler? StepProgressBarPropertyChanged;

    public string PrimaryText { get => (string)GetValue(PrimaryTextProperty); set => SetValue(PrimaryTextProperty, value); }

    public string SecondaryText { get => (string)GetValue(SecondaryTextProperty); set => SetValue(SecondaryTextProperty, value); }

    public ImageSource? ImageSource { get => (ImageSource?)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }

    private static void OnStepProgressBarItemPropertyChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        ((StepProgressBarItem)bindable).StepProgressBarPropertyChanged?.Invoke(bindable, EventArgs.Empty);
    }
}

/// <summary>
/// Names of the ItemsSource objects' properties that give a step's texts and image.
/// </summary>
internal class StepProgressBarItemMapping
{
}

/// <summary>
/// What the control keeps about one mapped property of the ItemsSource objects.
/// </summary>
internal class StepItemPropertyInfo
{
}
