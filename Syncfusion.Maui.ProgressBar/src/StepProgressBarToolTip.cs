namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// How the tooltip of a tapped step looks.
/// </summary>
public class StepProgressBarToolTipSettings : Element
{
    public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(
        nameof(TextStyle),
        typeof(StepTextStyle),
        typeof(StepProgressBarToolTipSettings),
        null,
        defaultValueCreator: bindable => new StepTextStyle { TextColor = Color.FromArgb("#F4EFF4") });

    public StepTextStyle TextStyle { get => (StepTextStyle)GetValue(TextStyleProperty); set => SetValue(TextStyleProperty, value); }
}

/// <summary>
/// The tooltip: the texts of one step in a bubble, placed by the control next to that step.
/// </summary>
internal class ToolTipView : Border
{
    private readonly IStepProgressBar stepProgressBar;

    private readonly Label label;

    internal ToolTipView(IStepProgressBar stepProgressBar)
    {
        this.stepProgressBar = stepProgressBar;
        label = new Label();
        Content = label;
        Padding = new Thickness(8, 4);
        Background = new SolidColorBrush(Color.FromArgb("#313033"));
        StrokeThickness = 0;
        StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 4 };
        IsVisible = false;
    }

    /// <summary>
    /// The step whose texts are shown, or null.
    /// </summary>
    internal StepView? StepView { get; set; }

    /// <summary>
    /// Takes the step's texts and the current tooltip settings.
    /// </summary>
    internal void InvalidateToolTipLayout()
    {
        StepProgressBarItem? item = StepView?.StepProgressBarItem;
        label.Text = item == null ? null : string.Join(Environment.NewLine, new[] { item.PrimaryText, item.SecondaryText }.Where(text => !string.IsNullOrEmpty(text)));
        label.TextColor = stepProgressBar.ToolTipSettings?.TextStyle?.TextColor;
        InvalidateMeasure();
    }
}
