namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// Where a step stands against the active step.
/// </summary>
public enum StepStatus
{
    NotStarted,
    InProgress,
    Completed,
}

/// <summary>
/// The mark shown inside a step marker that has no image.
/// </summary>
public enum StepContentType
{
    None,
    Tick,
    Dot,
}

/// <summary>
/// The direction in which the steps follow one another.
/// </summary>
public enum StepProgressBarOrientation
{
    Horizontal,
    Vertical,
}

/// <summary>
/// Where a step's text goes when the steps have only one kind of text: Bottom is below the marker,
/// End is after it in the reading direction.
/// </summary>
public enum LabelPosition
{
    Bottom,
    End,
}
