namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// One step of the control: its marker, its primary and secondary texts and the connector bar that
/// leads to the next step. Its grid has three tracks along the orientation (marker, a text placed
/// after the marker, bar) and three across it (text before, marker, text after).
/// </summary>
internal class StepView : Grid
{
    /// <summary>
    /// Thickness of the connector bar across the orientation.
    /// </summary>
    private const double progressBarThickness = 4d;

    private readonly IStepProgressBar stepProgressBar;

    private readonly Border marker;

    private readonly Label markerContent;

    private readonly Image markerImage;

    private readonly AbsoluteLayout progressBar;

    private readonly BoxView progressFill;

    internal StepView(IStepProgressBar stepProgressBar, StepProgressBarItem stepProgressBarItem, bool isLastStep)
    {
        this.stepProgressBar = stepProgressBar;
        StepProgressBarItem = stepProgressBarItem;
        markerContent = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        markerImage = new Image();
        marker = new Border { StrokeShape = new Microsoft.Maui.Controls.Shapes.Ellipse(), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        PrimaryLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
        SecondaryLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
        progressFill = new BoxView();
        progressBar = new AbsoluteLayout { IsVisible = !isLastStep, Children = { progressFill } };
        Children.Add(marker);
        Children.Add(PrimaryLabel);
        Children.Add(SecondaryLabel);
        Children.Add(progressBar);
        GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => stepProgressBar.OnStepTapped(this)) });
        UpdateProgressBarOrientation();
        UpdateLabelPosition();
        UpdateProgressBarWidth();
        UpdateStepViewLayout();
        UpdateStepView();
        UpdateProgressBarBackground();
    }

    internal StepProgressBarItem StepProgressBarItem { get; }

    internal Label PrimaryLabel { get; }

    internal Label SecondaryLabel { get; }

    /// <summary>
    /// The step's status. The control sets it and then calls <see cref="UpdateStepView"/>.
    /// </summary>
    internal StepStatus Status { get; set; }

    /// <summary>
    /// Fill of the connector bar to the next step, from 0 to 100.
    /// </summary>
    internal double ProgressValue { get; private set; }

    /// <summary>
    /// Progress is shown at its final value at once, so there is no duration to keep.
    /// </summary>
    internal void UpdateAnimationDuration()
    {
    }

    /// <summary>
    /// Lays the tracks out along the orientation and puts the marker and the bar on them.
    /// </summary>
    internal void UpdateProgressBarOrientation()
    {
        bool isHorizontal = stepProgressBar.Orientation == StepProgressBarOrientation.Horizontal;
        ColumnDefinitions = isHorizontal ? new ColumnDefinitionCollection(new(GridLength.Auto), new(GridLength.Auto), new(GridLength.Star)) : new ColumnDefinitionCollection(new(GridLength.Auto), new(GridLength.Auto), new(GridLength.Auto));
        RowDefinitions = isHorizontal ? new RowDefinitionCollection(new(GridLength.Auto), new(GridLength.Auto), new(GridLength.Auto)) : new RowDefinitionCollection(new(GridLength.Auto), new(GridLength.Auto), new(GridLength.Star));
        Place(marker, 0, 1);
        Place(progressBar, 2, 1);
        UpdateProgressValue(ProgressValue);
    }

    /// <summary>
    /// With both texts, the primary text goes before the marker and the secondary text after it.
    /// A single text goes below the marker or after it, as LabelPosition says.
    /// </summary>
    internal void UpdateLabelPosition()
    {
        bool hasPrimaryText = !string.IsNullOrEmpty(StepProgressBarItem.PrimaryText);
        bool hasSecondaryText = !string.IsNullOrEmpty(StepProgressBarItem.SecondaryText);
        if (hasPrimaryText && hasSecondaryText)
        {
            Place(PrimaryLabel, 0, 0);
            Place(SecondaryLabel, 0, 2);
            return;
        }

        // Bottom lies across a horizontal bar and along a vertical one; End the other way round.
        bool isAcross = (stepProgressBar.LabelPosition == LabelPosition.Bottom) == (stepProgressBar.Orientation == StepProgressBarOrientation.Horizontal);
        Label label = hasPrimaryText ? PrimaryLabel : SecondaryLabel;
        if (isAcross)
        {
            Place(label, 0, 2);
        }
        else
        {
            Place(label, 1, 1);
        }
    }

    /// <summary>
    /// Gives the bar its thickness across the orientation, and at least one step size along it.
    /// </summary>
    internal void UpdateProgressBarWidth()
    {
        bool isHorizontal = stepProgressBar.Orientation == StepProgressBarOrientation.Horizontal;
        progressBar.HeightRequest = isHorizontal ? progressBarThickness : -1;
        progressBar.WidthRequest = isHorizontal ? -1 : progressBarThickness;
        progressBar.MinimumWidthRequest = isHorizontal ? stepProgressBar.StepSize : -1;
        progressBar.MinimumHeightRequest = isHorizontal ? -1 : stepProgressBar.StepSize;
    }

    /// <summary>
    /// Sizes the marker and its image, takes the item's texts and spaces them from the marker.
    /// </summary>
    internal void UpdateStepViewLayout()
    {
        marker.WidthRequest = marker.HeightRequest = stepProgressBar.StepSize;
        // The image keeps clear of the marker's stroke.
        markerImage.WidthRequest = markerImage.HeightRequest = Math.Min(stepProgressBar.StepContentSize, stepProgressBar.StepSize - (2 * stepProgressBar.StepStrokeWidth));
        markerImage.Source = StepProgressBarItem.ImageSource;
        marker.Content = StepProgressBarItem.ImageSource != null ? markerImage : markerContent;
        PrimaryLabel.Text = StepProgressBarItem.PrimaryText;
        SecondaryLabel.Text = StepProgressBarItem.SecondaryText;
        PrimaryLabel.IsVisible = !string.IsNullOrEmpty(PrimaryLabel.Text);
        SecondaryLabel.IsVisible = !string.IsNullOrEmpty(SecondaryLabel.Text);
        PrimaryLabel.Margin = SecondaryLabel.Margin = new Thickness(stepProgressBar.LabelSpacing);
    }

    /// <summary>
    /// Styles the step with the settings of its status.
    /// </summary>
    internal void UpdateStepView()
    {
        StepSettings stepSettings = stepProgressBar.GetStepSettings(Status);
        marker.Background = stepSettings.Background;
        marker.Stroke = stepSettings.Stroke;
        marker.StrokeThickness = stepProgressBar.StepStrokeWidth;
        markerContent.Text = stepSettings.ContentType switch
        {
            StepContentType.Tick => "\u2713",
            StepContentType.Dot => "\u25CF",
            _ => string.Empty,
        };
        markerContent.TextColor = stepSettings.ContentFillColor;
        markerContent.FontSize = stepProgressBar.StepContentSize;
        PrimaryLabel.TextColor = SecondaryLabel.TextColor = stepSettings.TextStyle?.TextColor;
        progressFill.Background = stepSettings.Background;
    }

    /// <summary>
    /// Fills the connector bar to the next step to the given value, from 0 to 100.
    /// </summary>
    internal void UpdateProgressValue(double progressValue)
    {
        ProgressValue = progressValue;
        double fraction = progressValue / 100d;
        AbsoluteLayout.SetLayoutFlags(progressFill, Microsoft.Maui.Layouts.AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(progressFill, stepProgressBar.Orientation == StepProgressBarOrientation.Horizontal ? new Rect(0, 0, fraction, 1) : new Rect(0, 0, 1, fraction));
    }

    internal void UpdateProgressBarBackground()
    {
        progressBar.Background = stepProgressBar.ProgressBarBackground;
    }

    /// <summary>
    /// Puts a view on a track along the orientation and a track across it.
    /// </summary>
    private void Place(IView view, int along, int across)
    {
        bool isHorizontal = stepProgressBar.Orientation == StepProgressBarOrientation.Horizontal;
        SetColumn(view, isHorizontal ? along : across);
        SetRow(view, isHorizontal ? across : along);
    }
}
