namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// Data of <see cref="SfStepProgressBar.StepTapped"/>: the tapped step.
/// </summary>
public class StepTappedEventArgs : EventArgs
{
    internal StepTappedEventArgs(int index, StepProgressBarItem item, StepStatus stepStatus)
    {
        Index = index;
        Item = item;
        StepStatus = stepStatus;
    }

    public int Index { get; }

    public StepProgressBarItem Item { get; }

    public StepStatus StepStatus { get; }
}

/// <summary>
/// Data of <see cref="SfStepProgressBar.StepStatusChanged"/>: the step and its new status.
/// </summary>
public class StepStatusChangedEventArgs : EventArgs
{
    internal StepStatusChangedEventArgs(int index, StepStatus newStatus)
    {
        Index = index;
        NewStatus = newStatus;
    }

    public int Index { get; }

    public StepStatus NewStatus { get; }
}
