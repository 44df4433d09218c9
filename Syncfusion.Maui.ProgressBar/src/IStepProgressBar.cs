namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// What a step view and the tooltip read from the control they belong to, and how a step view
/// reports a tap.
/// </summary>
internal interface IStepProgressBar
{
    StepProgressBarOrientation Orientation { get; }

    LabelPosition LabelPosition { get; }

    double LabelSpacing { get; }

    double StepSize { get; }

    double StepContentSize { get; }

    int StepStrokeWidth { get; }

    Brush ProgressBarBackground { get; }

    StepProgressBarToolTipSettings ToolTipSettings { get; }

    StepSettings GetStepSettings(StepStatus stepStatus);

    void OnStepTapped(StepView stepView);
}
