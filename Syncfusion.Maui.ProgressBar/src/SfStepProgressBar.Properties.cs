/*
 * Holds the bindable state of a step progress bar and the callbacks that push each property change
 * into its per-step views. Most callbacks act only once the control is loaded, and then do some
 * mix of three things: remeasure the control, hide the tooltip, and call update methods on each
 * StepView in stepViews. When a step-status settings object or the tooltip settings object is
 * replaced, handlers are removed from the old object. The new object is then given the control as
 * Parent, inherits its binding context and is subscribed. Before load, objects are still rewired,
 * but views are not updated.
 */
namespace Syncfusion.Maui.ProgressBar;

public partial class SfStepProgressBar : Syncfusion.Maui.Core.SfView, IStepProgressBar, Syncfusion.Maui.Themes.IParentThemeElement, Syncfusion.Maui.Themes.IThemeElement
{
    /// <summary>
    /// Fixed padding value kept as a constant so every use in the partial class reads the same
    /// number.
    /// </summary>
    private const int markerPadding = 8;

    private const double toolTipSpacing = 40d;

    /// <summary>
    /// Null until items are supplied; OnActiveStepIndexChanged does nothing while this is null.
    /// </summary>
    private System.Collections.Generic.List<StepProgressBarItem>? stepProgressBarItems;

    /// <summary>
    /// One StepView per step, in step order. Several callbacks below iterate it without a null
    /// check, so it must be assigned before any of them run. OnActiveProgressValueChanged indexes
    /// it directly.
    /// </summary>
    private System.Collections.Generic.List<StepView> stepViews;

    /// <summary>
    /// Keyed by a string name; lookups miss rather than fail when a key is absent.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, StepItemPropertyInfo> stepItemPropertyInfos;

    /// <summary>
    /// Largest primary text area measured across steps. If it and the secondary size are both zero,
    /// OnLabelPositionChanged skips the relayout.
    /// </summary>
    private Microsoft.Maui.Graphics.Size maximumPrimaryTextAreaSize;

    private Microsoft.Maui.Graphics.Size maximumSecondaryTextAreaSize;

    private bool isAnimationStarted;

    /// <summary>
    /// Holds -1 when the active index moves forward or stays the same. Holds the clamped previous
    /// index when it moves backward. OnActiveStepIndexChanged writes it just before dispatching
    /// AnimateProgress.
    /// </summary>
    private int oldActiveStepIndex;

    private System.Collections.Generic.List<Syncfusion.Maui.Graphics.Internals.SemanticsNode> semanticsNodes;

    private Microsoft.Maui.Graphics.Size semanticsSize;

    private ToolTipView? toolTipView;

    private Microsoft.Maui.Controls.AbsoluteLayout? toolTipLayout;

    /// <summary>
    /// The defaultValueCreator builds a fresh StepSettings per control instance, so controls never
    /// share one default object. Completed steps default to a tick as content.
    /// OnCompletedStepSettingsChanged wires handlers to whichever object ends up as the value.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty CompletedStepSettingsProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(CompletedStepSettings),
        typeof(StepSettings),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnCompletedStepSettingsChanged,
        defaultValueCreator: bindable => new StepSettings
        {
            ContentFillColor = Microsoft.Maui.Graphics.Color.FromArgb("#FFFBFE"),
            ContentType = StepContentType.Tick,
            Background = new Microsoft.Maui.Controls.SolidColorBrush(Microsoft.Maui.Graphics.Color.FromArgb("#205107")),
            Stroke = Microsoft.Maui.Graphics.Color.FromArgb("#205107"),
            TextStyle = new StepTextStyle { TextColor = Microsoft.Maui.Graphics.Color.FromArgb("#205107") },
        });

    /// <summary>
    /// The in-progress default shows no content glyph (StepContentType.None). It is also created
    /// per instance by the defaultValueCreator.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty InProgressStepSettingsProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(InProgressStepSettings),
        typeof(StepSettings),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnInProgressStepSettingsChanged,
        defaultValueCreator: bindable => new StepSettings
        {
            ContentFillColor = Microsoft.Maui.Graphics.Color.FromArgb("#FFFFFF"),
            ContentType = StepContentType.None,
            Background = new Microsoft.Maui.Controls.SolidColorBrush(Microsoft.Maui.Graphics.Color.FromArgb("#6750A4")),
            Stroke = Microsoft.Maui.Graphics.Color.FromArgb("#6750A4"),
            TextStyle = new StepTextStyle { TextColor = Microsoft.Maui.Graphics.Color.FromArgb("#1C1B1F") },
        });

    /// <summary>
    /// The not-started default shows a dot. Its content fill, background and stroke share one color
    /// value.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty NotStartedStepSettingsProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(NotStartedStepSettings),
        typeof(StepSettings),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnNotStartedStepSettingsChanged,
        defaultValueCreator: bindable => new StepSettings
        {
            ContentFillColor = Microsoft.Maui.Graphics.Color.FromArgb("#F3EDF7"),
            ContentType = StepContentType.Dot,
            Background = new Microsoft.Maui.Controls.SolidColorBrush(Microsoft.Maui.Graphics.Color.FromArgb("#F3EDF7")),
            Stroke = Microsoft.Maui.Graphics.Color.FromArgb("#F3EDF7"),
            TextStyle = new StepTextStyle { TextColor = Microsoft.Maui.Graphics.Color.FromArgb("#1C1B1F") },
        });

    /// <summary>
    /// Defaults to Vertical. GetDefaultLabelPosition reads this value when the LabelPosition
    /// default is first created, so the two defaults are linked.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty OrientationProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(Orientation),
        typeof(StepProgressBarOrientation),
        typeof(SfStepProgressBar),
        StepProgressBarOrientation.Vertical,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnOrientationChanged);

    /// <summary>
    /// OnProgressAnimationDurationChanged forwards a change to every existing StepView, and it does
    /// so even before the control is loaded.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ProgressAnimationDurationProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(ProgressAnimationDuration),
        typeof(double),
        typeof(SfStepProgressBar),
        1000d,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnProgressAnimationDurationChanged);

    /// <summary>
    /// No fixed default; GetDefaultLabelPosition picks Bottom for horizontal and End otherwise.
    /// Later orientation changes do not recompute an already created value.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty LabelPositionProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(LabelPosition),
        typeof(LabelPosition),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnLabelPositionChanged,
        defaultValueCreator: bindable => GetDefaultLabelPosition(bindable));

    /// <summary>
    /// Default 5. A change only hides the tooltip and remeasures; no StepView is updated directly.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty LabelSpacingProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(LabelSpacing),
        typeof(double),
        typeof(SfStepProgressBar),
        5d,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnLabelSpacingChanged);

    /// <summary>
    /// Typed as object, but OnItemsSourceChanged recognises only
    /// ObservableCollection&lt;StepProgressBarItem&gt;. For any other type, handlers are not
    /// attached and no reset happens.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ItemsSourceProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(ItemsSource),
        typeof(object),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnItemsSourceChanged);

    /// <summary>
    /// Internal and without a change callback, so setting it alone triggers no update.
    /// </summary>
    internal static readonly Microsoft.Maui.Controls.BindableProperty StepProgressBarMappingProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        "StepProgressBarMapping",
        typeof(StepProgressBarItemMapping),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay);

    /// <summary>
    /// Default -1. Each change that reaches OnActiveStepIndexChanged, while loaded and with items
    /// present, queues a progress animation.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ActiveStepIndexProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(ActiveStepIndex),
        typeof(int),
        typeof(SfStepProgressBar),
        -1,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnActiveStepIndexChanged);

    /// <summary>
    /// Default 100. It is applied only when ActiveStepIndex is above zero, and then only to the
    /// StepView just before the valid active index.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ActiveStepProgressValueProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(ActiveStepProgressValue),
        typeof(double),
        typeof(SfStepProgressBar),
        100d,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnActiveProgressValueChanged);

    /// <summary>
    /// Default 16. A change redraws every step, and steps with an image are laid out again first.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty StepContentSizeProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(StepContentSize),
        typeof(double),
        typeof(SfStepProgressBar),
        16d,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnStepContentSizeChanged);

    /// <summary>
    /// Default 32. A change only hides the tooltip and remeasures the control.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty StepSizeProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(StepSize),
        typeof(double),
        typeof(SfStepProgressBar),
        32d,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnStepSizeChanged);

    /// <summary>
    /// The default brush is created per instance; OnProgressBarBackgroundChanged forwards changes
    /// to each StepView.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ProgressBarBackgroundProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(ProgressBarBackground),
        typeof(Microsoft.Maui.Controls.Brush),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnProgressBarBackgroundChanged,
        defaultValueCreator: bindable => new Microsoft.Maui.Controls.SolidColorBrush(Microsoft.Maui.Graphics.Color.FromArgb("#CAC4D0")));

    /// <summary>
    /// The default value passed is null, but the defaultValueCreator returns 1. The property is an
    /// int, so widths are whole units.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty StepStrokeWidthProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(StepStrokeWidth),
        typeof(int),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnStrokeWidthChanged,
        defaultValueCreator: bindable => 1);

    /// <summary>
    /// Defaults to false; changes call UpdateToolTipView only after load.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ShowToolTipProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(ShowToolTip),
        typeof(bool),
        typeof(SfStepProgressBar),
        false,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnShowToolTipChanged);

    /// <summary>
    /// A new StepProgressBarToolTipSettings per control; OnToolTipSettingsChanged wires its
    /// PropertyChanged and TextStyle handlers.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ToolTipSettingsProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(ToolTipSettings),
        typeof(StepProgressBarToolTipSettings),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay,
        propertyChanged: OnToolTipSettingsChanged,
        defaultValueCreator: bindable => new StepProgressBarToolTipSettings());

    /// <summary>
    /// No change callback, so replacing the template triggers no update from this property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ToolTipTemplateProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(ToolTipTemplate),
        typeof(Microsoft.Maui.Controls.DataTemplate),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay);

    /// <summary>
    /// No change callback; step views read this template wherever they are built.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty StepTemplateProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(StepTemplate),
        typeof(Microsoft.Maui.Controls.DataTemplate),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay);

    public static readonly Microsoft.Maui.Controls.BindableProperty PrimaryTextTemplateProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(PrimaryTextTemplate),
        typeof(Microsoft.Maui.Controls.DataTemplate),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay);

    public static readonly Microsoft.Maui.Controls.BindableProperty SecondaryTextTemplateProperty = Microsoft.Maui.Controls.BindableProperty.Create(
        nameof(SecondaryTextTemplate),
        typeof(Microsoft.Maui.Controls.DataTemplate),
        typeof(SfStepProgressBar),
        null,
        Microsoft.Maui.Controls.BindingMode.OneWay);

    /// <summary>
    /// Unlike most callbacks there is no IsLoaded check, so this runs as soon as the value changes
    /// and relies on stepViews being non-null.
    /// </summary>
    private static void OnProgressAnimationDurationChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar sfStepProgressBar)
        {
            foreach (StepView stepView in sfStepProgressBar.stepViews)
            {
                stepView.UpdateAnimationDuration();
            }
        }
    }

    private static void OnLabelPositionChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        // Relayout happens when any step has a text, since a step with one text moves even where
        // others have both. If both maximum text area sizes are zero, the change is ignored here.
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar && (!sfStepProgressBar.maximumPrimaryTextAreaSize.IsZero || !sfStepProgressBar.maximumSecondaryTextAreaSize.IsZero))
        {
            // Measure is invalidated first. Then, for each step, label position is updated before
            // progress bar width, layout and redraw.
            sfStepProgressBar.InvalidateMeasure();
            sfStepProgressBar.HideToolTip();
            foreach (StepView stepView in sfStepProgressBar.stepViews)
            {
                stepView.UpdateLabelPosition();
                stepView.UpdateProgressBarWidth();
                stepView.UpdateStepViewLayout();
                stepView.UpdateStepView();
            }
        }
    }

    /// <summary>
    /// Spacing only affects measured layout, so hiding the tooltip and remeasuring is the whole
    /// update.
    /// </summary>
    private static void OnLabelSpacingChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar)
        {
            sfStepProgressBar.HideToolTip();
            sfStepProgressBar.InvalidateMeasure();
        }
    }

    /// <summary>
    /// For each step, orientation is updated first, then label position and progress bar width.
    /// LabelPosition itself is not recalculated here.
    /// </summary>
    private static void OnOrientationChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar)
        {
            sfStepProgressBar.InvalidateMeasure();
            sfStepProgressBar.HideToolTip();
            foreach (StepView stepView in sfStepProgressBar.stepViews)
            {
                stepView.UpdateProgressBarOrientation();
                stepView.UpdateLabelPosition();
                stepView.UpdateProgressBarWidth();
            }
        }
    }

    /// <summary>
    /// Detaches the old not-started settings by clearing its binding context and handlers, then
    /// attaches the new one as a child of the control. Only the TextStyle present at assignment
    /// time is subscribed; this method does not see a TextStyle swapped later. Rewiring happens
    /// even before load, but visual updates wait until IsLoaded.
    /// </summary>
    private static void OnNotStartedStepSettingsChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar sfStepProgressBar)
        {
            if (oldValue is StepSettings notStartedStepSettings)
            {
                notStartedStepSettings.BindingContext = null;
                notStartedStepSettings.StepProgressBarPropertyChanged -= sfStepProgressBar.OnNotStartedPropertyChanged;
                if (notStartedStepSettings.TextStyle != null)
                {
                    notStartedStepSettings.TextStyle.PropertyChanged -= sfStepProgressBar.OnNotStartedTextStylePropertyChanged;
                    notStartedStepSettings.Parent = null;
                }
            }

            if (newValue is StepSettings stepSettings)
            {
                stepSettings.Parent = sfStepProgressBar;
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(stepSettings, sfStepProgressBar.BindingContext);
                stepSettings.StepProgressBarPropertyChanged += sfStepProgressBar.OnNotStartedPropertyChanged;
                if (stepSettings.TextStyle != null)
                {
                    stepSettings.TextStyle.PropertyChanged += sfStepProgressBar.OnNotStartedTextStylePropertyChanged;
                }
            }

            if (sfStepProgressBar.IsLoaded)
            {
                // Pushes the settings to steps whose status is NotStarted. Before load, nothing is
                // pushed; the wiring above still takes effect.
                sfStepProgressBar.UpdateStepSettings(StepStatus.NotStarted);
            }
        }
    }

    /// <summary>
    /// Follows the same detach-then-attach pattern as the not-started callback, using the
    /// in-progress handlers.
    /// </summary>
    private static void OnInProgressStepSettingsChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar sfStepProgressBar)
        {
            if (oldValue is StepSettings inProgressStepSettings)
            {
                inProgressStepSettings.BindingContext = null;
                inProgressStepSettings.StepProgressBarPropertyChanged -= sfStepProgressBar.OnInProgressPropertyChanged;
                if (inProgressStepSettings.TextStyle != null)
                {
                    inProgressStepSettings.TextStyle.PropertyChanged -= sfStepProgressBar.OnInProgressTextStylePropertyChanged;
                    inProgressStepSettings.Parent = null;
                }
            }

            if (newValue is StepSettings stepSettings)
            {
                stepSettings.Parent = sfStepProgressBar;
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(stepSettings, sfStepProgressBar.BindingContext);
                stepSettings.StepProgressBarPropertyChanged += sfStepProgressBar.OnInProgressPropertyChanged;
                if (stepSettings.TextStyle != null)
                {
                    stepSettings.TextStyle.PropertyChanged += sfStepProgressBar.OnInProgressTextStylePropertyChanged;
                }
            }

            if (sfStepProgressBar.IsLoaded)
            {
                // Refreshes only the steps with InProgress status, and only once the control is
                // loaded.
                sfStepProgressBar.UpdateStepSettings(StepStatus.InProgress);
            }
        }
    }

    /// <summary>
    /// Follows the same pattern for completed-step settings, with handlers for both the settings
    /// and its TextStyle.
    /// </summary>
    private static void OnCompletedStepSettingsChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar sfStepProgressBar)
        {
            if (oldValue is StepSettings completedStepSettings)
            {
                completedStepSettings.BindingContext = null;
                completedStepSettings.StepProgressBarPropertyChanged -= sfStepProgressBar.OnCompletedPropertyChanged;
                if (completedStepSettings.TextStyle != null)
                {
                    completedStepSettings.TextStyle.PropertyChanged -= sfStepProgressBar.OnCompletedTextStylePropertyChanged;
                    completedStepSettings.Parent = null;
                }
            }

            if (newValue is StepSettings stepSettings)
            {
                stepSettings.Parent = sfStepProgressBar;
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(stepSettings, sfStepProgressBar.BindingContext);
                stepSettings.StepProgressBarPropertyChanged += sfStepProgressBar.OnCompletedPropertyChanged;
                if (stepSettings.TextStyle != null)
                {
                    stepSettings.TextStyle.PropertyChanged += sfStepProgressBar.OnCompletedTextStylePropertyChanged;
                }
            }

            if (sfStepProgressBar.IsLoaded)
            {
                // Refreshes only Completed steps, and only after load.
                sfStepProgressBar.UpdateStepSettings(StepStatus.Completed);
            }
        }
    }

    /// <summary>
    /// Old items lose their binding context and handler. New items inherit the control's binding
    /// context and get the item handler. Both steps happen only when the value is an
    /// ObservableCollection&lt;StepProgressBarItem&gt;. This callback does not subscribe to the
    /// collection's own change notifications.
    /// </summary>
    private static void OnItemsSourceChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar sfStepProgressBar)
        {
            if (oldValue is System.Collections.ObjectModel.ObservableCollection<StepProgressBarItem> oldItems)
            {
                foreach (StepProgressBarItem item in oldItems)
                {
                    item.BindingContext = null;
                    item.StepProgressBarPropertyChanged -= sfStepProgressBar.OnStepProgressBarItemPropertyChanged;
                }
            }

            System.Collections.ObjectModel.ObservableCollection<StepProgressBarItem>? newItems = newValue as System.Collections.ObjectModel.ObservableCollection<StepProgressBarItem>;
            if (newItems != null)
            {
                foreach (StepProgressBarItem item in newItems)
                {
                    Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(item, sfStepProgressBar.BindingContext);
                    item.StepProgressBarPropertyChanged += sfStepProgressBar.OnStepProgressBarItemPropertyChanged;
                }
            }

            newItems = newValue as System.Collections.ObjectModel.ObservableCollection<StepProgressBarItem>;
            // For null or any other type, the method returns here, so existing step views are not
            // reset.
            if (newItems == null)
            {
                return;
            }

            // Items are rebuilt only after load; before that, the newly wired collection waits to
            // be read elsewhere.
            if (sfStepProgressBar.IsLoaded)
            {
                sfStepProgressBar.ResetStepProgressBarItem(newItems);
            }
        }
    }

    /// <summary>
    /// Steps showing an image need a fresh layout for the new content size. Every step is redrawn
    /// either way.
    /// </summary>
    private static void OnStepContentSizeChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar)
        {
            foreach (StepView stepView in sfStepProgressBar.stepViews)
            {
                if (stepView.StepProgressBarItem.ImageSource != null)
                {
                    stepView.UpdateStepViewLayout();
                }

                stepView.UpdateStepView();
            }
        }
    }

    private static void OnActiveStepIndexChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar && sfStepProgressBar.stepProgressBarItems != null)
        {
            // Clamps an out-of-range old index to the last step. Example: with 5 steps, old 7
            // becomes 4. An old value of -1 passes through unchanged.
            int clampedOldIndex = (((int)oldValue! >= sfStepProgressBar.stepViews.Count) ? (sfStepProgressBar.stepViews.Count - 1) : ((int)oldValue!));
            sfStepProgressBar.oldActiveStepIndex = -1;
            // A backward move records the clamped old index; otherwise -1 remains. Example: 5
            // steps, old 7, new 2 gives 2 < 4, so 4 is stored. Old 2, new 4 gives -1.
            if ((int)newValue! < clampedOldIndex)
            {
                sfStepProgressBar.oldActiveStepIndex = clampedOldIndex;
            }

            // Dispatch queues AnimateProgress on the control's dispatcher rather than running it
            // inside the property setter.
            sfStepProgressBar.Dispatcher.Dispatch(sfStepProgressBar.AnimateProgress);
        }
    }

    private static void OnActiveProgressValueChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        // With ActiveStepIndex at zero or below there is no preceding step view to update, so
        // nothing happens.
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar && sfStepProgressBar.ActiveStepIndex > 0)
        {
            int validActiveStepIndex = sfStepProgressBar.GetValidActiveStepIndex();
            // Example: if GetValidActiveStepIndex returns 3, stepViews[2] receives the value from
            // GetActiveStepProgressValue. This assumes the valid index is at least 1.
            sfStepProgressBar.stepViews[validActiveStepIndex - 1].UpdateProgressValue(sfStepProgressBar.GetActiveStepProgressValue());
        }
    }

    private static void OnStepSizeChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar)
        {
            // The tooltip is hidden and the control remeasured; per-step sizes are picked up in
            // the new measure pass.
            sfStepProgressBar.HideToolTip();
            sfStepProgressBar.InvalidateMeasure();
        }
    }

    private static void OnProgressBarBackgroundChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar)
        {
            foreach (StepView stepView in sfStepProgressBar.stepViews)
            {
                // Only the connecting bar background changes, so each view gets just this one
                // update.
                stepView.UpdateProgressBarBackground();
            }
        }
    }

    private static void OnStrokeWidthChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar)
        {
            foreach (StepView stepView in sfStepProgressBar.stepViews)
            {
                // As with content size, steps with an image are laid out again before every step
                // is redrawn.
                if (stepView.StepProgressBarItem.ImageSource != null)
                {
                    stepView.UpdateStepViewLayout();
                }

                stepView.UpdateStepView();
            }
        }
    }

    private static void OnShowToolTipChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar { IsLoaded: true } sfStepProgressBar)
        {
            // Before load, a change is held in the property and not applied here.
            sfStepProgressBar.UpdateToolTipView();
        }
    }

    /// <summary>
    /// Uses the standard PropertyChanged event, not StepProgressBarPropertyChanged as the step
    /// settings do. Parent is cleared on the old settings whether or not it has a TextStyle.
    /// </summary>
    private static void OnToolTipSettingsChanged(Microsoft.Maui.Controls.BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is SfStepProgressBar sfStepProgressBar)
        {
            if (oldValue is StepProgressBarToolTipSettings oldToolTipSettings)
            {
                oldToolTipSettings.BindingContext = null;
                oldToolTipSettings.PropertyChanged -= sfStepProgressBar.OnToolTipSettingsPropertyChanged;
                if (oldToolTipSettings.TextStyle != null)
                {
                    oldToolTipSettings.TextStyle.PropertyChanged -= sfStepProgressBar.OnToolTipTextStylePropertyChanged;
                }

                oldToolTipSettings.Parent = null;
            }

            if (newValue is StepProgressBarToolTipSettings newToolTipSettings)
            {
                newToolTipSettings.Parent = sfStepProgressBar;
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(newToolTipSettings, sfStepProgressBar.BindingContext);
                newToolTipSettings.PropertyChanged += sfStepProgressBar.OnToolTipSettingsPropertyChanged;
                if (newToolTipSettings.TextStyle != null)
                {
                    newToolTipSettings.TextStyle.PropertyChanged += sfStepProgressBar.OnToolTipTextStylePropertyChanged;
                }
            }

            // Only a non-null new value triggers a relayout. toolTipView may not exist yet, so the
            // call is null-conditional.
            if (newValue != null && sfStepProgressBar.IsLoaded)
            {
                sfStepProgressBar.toolTipView?.InvalidateToolTipLayout();
            }
        }
    }

    private static LabelPosition GetDefaultLabelPosition(Microsoft.Maui.Controls.BindableObject e)
    {
        // Reads Orientation as it is when the default is first created. Example: a control set
        // horizontal before LabelPosition is first read gets Bottom; otherwise it gets End.
        if (e is SfStepProgressBar sfStepProgressBar && sfStepProgressBar.Orientation == StepProgressBarOrientation.Horizontal)
        {
            return LabelPosition.Bottom;
        }

        return LabelPosition.End;
    }

    void Syncfusion.Maui.Themes.IThemeElement.OnControlThemeChanged(string? oldTheme, string? newTheme)
    {
    }

    void Syncfusion.Maui.Themes.IThemeElement.OnCommonThemeChanged(string? oldTheme, string? newTheme)
    {
    }

    public event System.EventHandler<StepTappedEventArgs>? StepTapped;
    public event System.EventHandler<StepStatusChangedEventArgs>? StepStatusChanged;
    /// <summary>
    /// These properties wrap GetValue and SetValue. A changed callback above runs only when
    /// SetValue stores a value different from the current one.
    /// </summary>
    public StepSettings CompletedStepSettings { get => (StepSettings)GetValue(CompletedStepSettingsProperty); set => SetValue(CompletedStepSettingsProperty, value); }
    public StepSettings InProgressStepSettings { get => (StepSettings)GetValue(InProgressStepSettingsProperty); set => SetValue(InProgressStepSettingsProperty, value); }
    public StepSettings NotStartedStepSettings { get => (StepSettings)GetValue(NotStartedStepSettingsProperty); set => SetValue(NotStartedStepSettingsProperty, value); }
    public StepProgressBarOrientation Orientation { get => (StepProgressBarOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    public double ProgressAnimationDuration { get => (double)GetValue(ProgressAnimationDurationProperty); set => SetValue(ProgressAnimationDurationProperty, value); }
    public LabelPosition LabelPosition { get => (LabelPosition)GetValue(LabelPositionProperty); set => SetValue(LabelPositionProperty, value); }
    public double LabelSpacing { get => (double)GetValue(LabelSpacingProperty); set => SetValue(LabelSpacingProperty, value); }
    public object? ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    /// <summary>
    /// Setting the same index again does not re-run OnActiveStepIndexChanged, so it queues no new
    /// animation.
    /// </summary>
    public int ActiveStepIndex { get => (int)GetValue(ActiveStepIndexProperty); set => SetValue(ActiveStepIndexProperty, value); }
    public double ActiveStepProgressValue { get => (double)GetValue(ActiveStepProgressValueProperty); set => SetValue(ActiveStepProgressValueProperty, value); }
    public double StepContentSize { get => (double)GetValue(StepContentSizeProperty); set => SetValue(StepContentSizeProperty, value); }
    public double StepSize { get => (double)GetValue(StepSizeProperty); set => SetValue(StepSizeProperty, value); }
    /// <summary>
    /// The value is read back as an int, matching the property's int type and the creator's default
    /// of 1.
    /// </summary>
    public int StepStrokeWidth { get => (int)GetValue(StepStrokeWidthProperty); set => SetValue(StepStrokeWidthProperty, value); }
    public Microsoft.Maui.Controls.Brush ProgressBarBackground { get => (Microsoft.Maui.Controls.Brush)GetValue(ProgressBarBackgroundProperty); set => SetValue(ProgressBarBackgroundProperty, value); }
    public bool ShowToolTip { get => (bool)GetValue(ShowToolTipProperty); set => SetValue(ShowToolTipProperty, value); }
    /// <summary>
    /// Assigning new settings routes through OnToolTipSettingsChanged, which moves the handlers
    /// from the old instance to the new one.
    /// </summary>
    public StepProgressBarToolTipSettings ToolTipSettings { get => (StepProgressBarToolTipSettings)GetValue(ToolTipSettingsProperty); set => SetValue(ToolTipSettingsProperty, value); }
    public Microsoft.Maui.Controls.DataTemplate? ToolTipTemplate { get => (Microsoft.Maui.Controls.DataTemplate?)GetValue(ToolTipTemplateProperty); set => SetValue(ToolTipTemplateProperty, value); }
    public Microsoft.Maui.Controls.DataTemplate? StepTemplate { get => (Microsoft.Maui.Controls.DataTemplate?)GetValue(StepTemplateProperty); set => SetValue(StepTemplateProperty, value); }
    public Microsoft.Maui.Controls.DataTemplate? PrimaryTextTemplate { get => (Microsoft.Maui.Controls.DataTemplate?)GetValue(PrimaryTextTemplateProperty); set => SetValue(PrimaryTextTemplateProperty, value); }
    public Microsoft.Maui.Controls.DataTemplate? SecondaryTextTemplate { get => (Microsoft.Maui.Controls.DataTemplate?)GetValue(SecondaryTextTemplateProperty); set => SetValue(SecondaryTextTemplateProperty, value); }
}
