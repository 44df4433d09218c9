namespace Syncfusion.Maui.ProgressBar;

/// <summary>
/// Base of the linear and circular progress bars: a progress from 0 to 100, or an indeterminate
/// busy state, shown with the ProgressFill brush.
/// </summary>
public abstract class ProgressBarBase : Syncfusion.Maui.Core.SfView
{
    public static readonly BindableProperty ProgressProperty = BindableProperty.Create(
        nameof(Progress),
        typeof(double),
        typeof(ProgressBarBase),
        0d,
        propertyChanged: OnProgressViewPropertyChanged);

    public static readonly BindableProperty IsIndeterminateProperty = BindableProperty.Create(
        nameof(IsIndeterminate),
        typeof(bool),
        typeof(ProgressBarBase),
        false,
        propertyChanged: OnProgressViewPropertyChanged);

    public static readonly BindableProperty ProgressFillProperty = BindableProperty.Create(
        nameof(ProgressFill),
        typeof(Brush),
        typeof(ProgressBarBase),
        null,
        propertyChanged: OnProgressViewPropertyChanged,
        defaultValueCreator: bindable => new SolidColorBrush(Color.FromArgb("#6750A4")));

    /// <summary>
    /// Colour of the track that the progress fills.
    /// </summary>
    private protected static readonly Color TrackColor = Color.FromArgb("#E7E0EC");

    /// <summary>
    /// Thickness of the track and of the progress.
    /// </summary>
    private protected const double TrackThickness = 5d;

    public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }

    public bool IsIndeterminate { get => (bool)GetValue(IsIndeterminateProperty); set => SetValue(IsIndeterminateProperty, value); }

    public Brush ProgressFill { get => (Brush)GetValue(ProgressFillProperty); set => SetValue(ProgressFillProperty, value); }

    /// <summary>
    /// Progress within 0 to 100, as a fraction of the track.
    /// </summary>
    private protected double ProgressFraction => Math.Clamp(Progress, 0d, 100d) / 100d;

    /// <summary>
    /// Sets Progress. The bar shows the new value at once, whatever the duration and easing.
    /// </summary>
    public void SetProgress(double progress, double? animationDuration = null, Easing? easing = null)
    {
        Progress = progress;
    }

    /// <summary>
    /// Shows the current progress, state and fill.
    /// </summary>
    private protected abstract void UpdateProgressView();

    private static void OnProgressViewPropertyChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        ((ProgressBarBase)bindable).UpdateProgressView();
    }
}

/// <summary>
/// A straight progress bar: the progress fills the track from the start. An indeterminate bar is
/// shown full.
/// </summary>
public class SfLinearProgressBar : ProgressBarBase
{
    private readonly BoxView progressView;

    public SfLinearProgressBar()
    {
        progressView = new BoxView();
        AbsoluteLayout.SetLayoutFlags(progressView, Microsoft.Maui.Layouts.AbsoluteLayoutFlags.All);
        Content = new AbsoluteLayout { HeightRequest = TrackThickness, Background = TrackColor, Children = { progressView } };
        UpdateProgressView();
    }

    private protected override void UpdateProgressView()
    {
        progressView.Background = ProgressFill;
        AbsoluteLayout.SetLayoutBounds(progressView, new Rect(0, 0, IsIndeterminate ? 1d : ProgressFraction, 1d));
    }
}

/// <summary>
/// A round progress bar: the progress is an arc drawn clockwise from the top of a ring. An
/// indeterminate bar shows a busy indicator instead.
/// </summary>
public class SfCircularProgressBar : ProgressBarBase
{
    private readonly Microsoft.Maui.Controls.Shapes.Ellipse trackView;

    private readonly Microsoft.Maui.Controls.Shapes.Path progressView;

    private readonly ActivityIndicator busyIndicator;

    public SfCircularProgressBar()
    {
        trackView = new Microsoft.Maui.Controls.Shapes.Ellipse { Stroke = TrackColor, StrokeThickness = TrackThickness };
        progressView = new Microsoft.Maui.Controls.Shapes.Path { StrokeThickness = TrackThickness };
        busyIndicator = new ActivityIndicator();
        Content = new Grid { Children = { trackView, progressView, busyIndicator } };
        SizeChanged += (sender, e) => UpdateProgressView();
        UpdateProgressView();
    }

    private protected override void UpdateProgressView()
    {
        busyIndicator.IsVisible = busyIndicator.IsRunning = IsIndeterminate;
        busyIndicator.Color = (ProgressFill as SolidColorBrush)?.Color;
        trackView.IsVisible = progressView.IsVisible = !IsIndeterminate;
        progressView.Stroke = ProgressFill;
        double radius = (Math.Min(Width, Height) - TrackThickness) / 2d;
        if (radius <= 0d || ProgressFraction <= 0d)
        {
            progressView.Data = null;
            return;
        }

        // A whole turn would end where it starts and draw nothing, so it stops just short.
        double angle = 2d * Math.PI * Math.Min(ProgressFraction, 0.9999d);
        Point center = new Point(Width / 2d, Height / 2d);
        Point end = new Point(center.X + (radius * Math.Sin(angle)), center.Y - (radius * Math.Cos(angle)));
        progressView.Data = new Microsoft.Maui.Controls.Shapes.PathGeometry
        {
            Figures =
            {
                new Microsoft.Maui.Controls.Shapes.PathFigure
                {
                    StartPoint = new Point(center.X, center.Y - radius),
                    IsClosed = false,
                    Segments = { new Microsoft.Maui.Controls.Shapes.ArcSegment(end, new Size(radius, radius), 0d, SweepDirection.Clockwise, angle > Math.PI) },
                },
            },
        };
    }
}
