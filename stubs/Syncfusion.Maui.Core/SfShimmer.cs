// Stand-in for SfShimmer of Syncfusion.Maui.Core (not served here): the loading placeholder. It
// keeps its settings; nothing is animated here.
namespace Syncfusion.Maui.Shimmer;

public class SfShimmer : ContentView
{
    public static readonly BindableProperty IsActiveProperty =
        BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(SfShimmer));

    public bool IsActive
    {
        get => (bool)GetValue(IsActiveProperty);
        set => SetValue(IsActiveProperty, value);
    }

    public ShimmerType Type { get; set; }

    public int RepeatCount { get; set; } = 1;

    public Brush Fill { get; set; }
}

public enum ShimmerType
{
    SquarePersona
}
