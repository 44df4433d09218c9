using System.Collections.ObjectModel;
using System.ComponentModel;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// The steps of the control. Once the control is loaded they are built from ItemsSource, one
/// <see cref="StepView"/> each. A step before the active step is Completed, the active step is
/// InProgress and the steps after it are NotStarted. The connector bar into the active step is
/// filled to ActiveStepProgressValue, the bars before it are full.
/// </summary>
public partial class SfStepProgressBar
{
    /// <summary>
    /// Holds the step views one after another along the orientation.
    /// </summary>
    private readonly Grid stepsLayout;

    /// <summary>
    /// Holds the steps and, above them, the tooltip layout.
    /// </summary>
    private readonly Grid rootLayout;

    public SfStepProgressBar()
    {
        stepViews = new List<StepView>();
        stepItemPropertyInfos = new Dictionary<string, StepItemPropertyInfo>();
        semanticsNodes = new List<SemanticsNode>();
        oldActiveStepIndex = -1;
        stepsLayout = new Grid();
        rootLayout = new Grid { Children = { stepsLayout } };
        Content = rootLayout;

        // The default settings come from the value creators, which raise no property change, so
        // they are hooked up here.
        OnCompletedStepSettingsChanged(this, null, CompletedStepSettings);
        OnInProgressStepSettingsChanged(this, null, InProgressStepSettings);
        OnNotStartedStepSettingsChanged(this, null, NotStartedStepSettings);
        OnToolTipSettingsChanged(this, null, ToolTipSettings);
        Loaded += OnLoaded;
    }

    StepSettings IStepProgressBar.GetStepSettings(StepStatus stepStatus)
    {
        return stepStatus switch
        {
            StepStatus.Completed => CompletedStepSettings,
            StepStatus.InProgress => InProgressStepSettings,
            _ => NotStartedStepSettings,
        };
    }

    /// <summary>
    /// Raises StepTapped. With ShowToolTip, shows the tapped step's tooltip, or hides it when it
    /// is already shown for that step.
    /// </summary>
    void IStepProgressBar.OnStepTapped(StepView stepView)
    {
        StepTapped?.Invoke(this, new StepTappedEventArgs(stepViews.IndexOf(stepView), stepView.StepProgressBarItem, stepView.Status));
        if (toolTipView == null)
        {
            return;
        }

        if (toolTipView.IsVisible && toolTipView.StepView == stepView)
        {
            HideToolTip();
            return;
        }

        toolTipView.StepView = stepView;
        toolTipView.InvalidateToolTipLayout();
        AbsoluteLayout.SetLayoutBounds(toolTipView, Orientation == StepProgressBarOrientation.Horizontal
            ? new Rect(stepView.X, stepView.Y - toolTipSpacing, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize)
            : new Rect(stepView.X + toolTipSpacing, stepView.Y, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
        toolTipView.IsVisible = true;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (BindableObject bindableObject in new BindableObject[] { CompletedStepSettings, InProgressStepSettings, NotStartedStepSettings, ToolTipSettings }.Concat(stepProgressBarItems ?? Enumerable.Empty<StepProgressBarItem>()))
        {
            if (bindableObject != null)
            {
                SetInheritedBindingContext(bindableObject, BindingContext);
            }
        }
    }

    /// <summary>
    /// Measures the largest primary and secondary texts, and lays the steps out for the current
    /// orientation, step size and label spacing.
    /// </summary>
    protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
    {
        maximumPrimaryTextAreaSize = Size.Zero;
        maximumSecondaryTextAreaSize = Size.Zero;
        foreach (StepView stepView in stepViews)
        {
            stepView.UpdateStepViewLayout();
            Size primaryTextSize = stepView.PrimaryLabel.Measure(widthConstraint, heightConstraint);
            Size secondaryTextSize = stepView.SecondaryLabel.Measure(widthConstraint, heightConstraint);
            maximumPrimaryTextAreaSize = new Size(Math.Max(maximumPrimaryTextAreaSize.Width, primaryTextSize.Width), Math.Max(maximumPrimaryTextAreaSize.Height, primaryTextSize.Height));
            maximumSecondaryTextAreaSize = new Size(Math.Max(maximumSecondaryTextAreaSize.Width, secondaryTextSize.Width), Math.Max(maximumSecondaryTextAreaSize.Height, secondaryTextSize.Height));
        }

        UpdateStepsLayout();
        return base.MeasureOverride(widthConstraint, heightConstraint);
    }

    private void OnLoaded(object? sender, EventArgs e)
    {
        if (ItemsSource is ObservableCollection<StepProgressBarItem> items)
        {
            ResetStepProgressBarItem(items);
        }

        UpdateToolTipView();
    }

    /// <summary>
    /// Builds one step view per item, with the status and bar progress of the active step.
    /// </summary>
    private void ResetStepProgressBarItem(ObservableCollection<StepProgressBarItem> items)
    {
        HideToolTip();
        stepProgressBarItems = items.ToList();
        stepViews.Clear();
        stepsLayout.Clear();
        stepsLayout.ColumnDefinitions.Clear();
        stepsLayout.RowDefinitions.Clear();
        for (int index = 0; index < stepProgressBarItems.Count; index++)
        {
            StepView stepView = new StepView(this, stepProgressBarItems[index], index == stepProgressBarItems.Count - 1);
            stepViews.Add(stepView);
            stepsLayout.Add(stepView);
        }

        UpdateStepsLayout();
        foreach (StepView stepView in stepViews)
        {
            UpdateStepStatus(stepView, false);
        }

        InvalidateMeasure();
    }

    /// <summary>
    /// Gives each step a track along the orientation. Each step but the last stretches, so the
    /// connector bars share the free length.
    /// </summary>
    private void UpdateStepsLayout()
    {
        bool isHorizontal = Orientation == StepProgressBarOrientation.Horizontal;
        // Measuring calls this too; new definitions would invalidate the measure again.
        if ((isHorizontal ? stepsLayout.ColumnDefinitions.Count : stepsLayout.RowDefinitions.Count) == stepViews.Count && (isHorizontal ? stepsLayout.RowDefinitions.Count : stepsLayout.ColumnDefinitions.Count) == 0)
        {
            return;
        }

        stepsLayout.ColumnDefinitions.Clear();
        stepsLayout.RowDefinitions.Clear();
        for (int index = 0; index < stepViews.Count; index++)
        {
            GridLength length = index == stepViews.Count - 1 ? GridLength.Auto : GridLength.Star;
            if (isHorizontal)
            {
                stepsLayout.ColumnDefinitions.Add(new ColumnDefinition(length));
            }
            else
            {
                stepsLayout.RowDefinitions.Add(new RowDefinition(length));
            }

            Grid.SetColumn(stepViews[index], isHorizontal ? index : 0);
            Grid.SetRow(stepViews[index], isHorizontal ? 0 : index);
        }
    }

    /// <summary>
    /// Moves every step to the status and bar progress of the active step. The values are set at
    /// once. A backward move walks the steps from the last one down, so the steps change in the
    /// order in which they are left.
    /// </summary>
    private void AnimateProgress()
    {
        for (int number = 0; number < stepViews.Count; number++)
        {
            UpdateStepStatus(stepViews[oldActiveStepIndex == -1 ? number : stepViews.Count - 1 - number], true);
        }

        oldActiveStepIndex = -1;
    }

    /// <summary>
    /// Sets a step's status and the progress of its bar to the next step from the active step.
    /// A step whose status changes is restyled, and StepStatusChanged is raised if asked.
    /// </summary>
    private void UpdateStepStatus(StepView stepView, bool raiseStepStatusChanged)
    {
        int index = stepViews.IndexOf(stepView);
        int activeStepIndex = GetValidActiveStepIndex();
        stepView.UpdateProgressValue(index + 1 < activeStepIndex ? 100d : index + 1 == activeStepIndex ? GetActiveStepProgressValue() : 0d);
        StepStatus stepStatus = index < activeStepIndex ? StepStatus.Completed : index == activeStepIndex ? StepStatus.InProgress : StepStatus.NotStarted;
        if (stepView.Status != stepStatus)
        {
            stepView.Status = stepStatus;
            stepView.UpdateStepView();
            if (raiseStepStatusChanged)
            {
                StepStatusChanged?.Invoke(this, new StepStatusChangedEventArgs(index, stepStatus));
            }
        }
    }

    /// <summary>
    /// ActiveStepIndex within the steps: -1 (no active step) up to the last step.
    /// </summary>
    private int GetValidActiveStepIndex()
    {
        return Math.Clamp(ActiveStepIndex, -1, stepViews.Count - 1);
    }

    /// <summary>
    /// ActiveStepProgressValue within 0 to 100.
    /// </summary>
    private double GetActiveStepProgressValue()
    {
        return Math.Clamp(ActiveStepProgressValue, 0d, 100d);
    }

    /// <summary>
    /// Restyles the steps that have the given status.
    /// </summary>
    private void UpdateStepSettings(StepStatus stepStatus)
    {
        foreach (StepView stepView in stepViews.Where(stepView => stepView.Status == stepStatus))
        {
            stepView.UpdateStepView();
        }
    }

    /// <summary>
    /// Creates the tooltip view for ShowToolTip, or removes it.
    /// </summary>
    private void UpdateToolTipView()
    {
        if (ShowToolTip && toolTipLayout == null)
        {
            toolTipView = new ToolTipView(this);
            toolTipLayout = new AbsoluteLayout { InputTransparent = true, Children = { toolTipView } };
            rootLayout.Add(toolTipLayout);
        }
        else if (!ShowToolTip && toolTipLayout != null)
        {
            rootLayout.Remove(toolTipLayout);
            toolTipLayout = null;
            toolTipView = null;
        }
    }

    private void HideToolTip()
    {
        if (toolTipView != null)
        {
            toolTipView.IsVisible = false;
            toolTipView.StepView = null;
        }
    }

    private void OnStepProgressBarItemPropertyChanged(object? sender, EventArgs e)
    {
        StepView? stepView = stepViews.FirstOrDefault(stepView => stepView.StepProgressBarItem == sender);
        if (stepView != null)
        {
            stepView.UpdateLabelPosition();
            stepView.UpdateStepViewLayout();
            stepView.UpdateStepView();
            InvalidateMeasure();
        }
    }

    private void OnNotStartedPropertyChanged(object? sender, EventArgs e) => UpdateStepSettings(StepStatus.NotStarted);

    private void OnInProgressPropertyChanged(object? sender, EventArgs e) => UpdateStepSettings(StepStatus.InProgress);

    private void OnCompletedPropertyChanged(object? sender, EventArgs e) => UpdateStepSettings(StepStatus.Completed);

    private void OnNotStartedTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e) => UpdateStepSettings(StepStatus.NotStarted);

    private void OnInProgressTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e) => UpdateStepSettings(StepStatus.InProgress);

    private void OnCompletedTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e) => UpdateStepSettings(StepStatus.Completed);

    private void OnToolTipSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e) => toolTipView?.InvalidateToolTipLayout();

    private void OnToolTipTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e) => toolTipView?.InvalidateToolTipLayout();
}
