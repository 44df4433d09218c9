// Stand-in for SfBadgeView and BadgeSettings of Syncfusion.Maui.Core (not served here): a view
// with a small text badge over its corner.
namespace Syncfusion.Maui.Core;

/// <summary>
/// Shows <see cref="Content"/> with a badge label at its top end holding
/// <see cref="BadgeText"/>; the badge is hidden while the text is empty.
/// </summary>
public class SfBadgeView : Grid
{
    public static readonly BindableProperty BadgeTextProperty =
        BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(SfBadgeView), null, propertyChanged: OnBadgeTextChanged);

    private readonly Label badge = new() { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, IsVisible = false };
    private View content;
    private BadgeSettings badgeSettings;

    public SfBadgeView()
    {
        Add(badge);
    }

    public string BadgeText
    {
        get => (string)GetValue(BadgeTextProperty);
        set => SetValue(BadgeTextProperty, value);
    }

    public View Content
    {
        get => content;
        set
        {
            if (content != null)
            {
                Remove(content);
            }
            content = value;
            if (content != null)
            {
                Insert(0, content);
            }
        }
    }

    public BadgeSettings BadgeSettings
    {
        get => badgeSettings;
        set
        {
            badgeSettings = value;
            badge.FontSize = value.FontSize;
            badge.FontAttributes = value.FontAttributes;
            badge.TextColor = value.TextColor;
            badge.Background = value.Background;
        }
    }

    private static void OnBadgeTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var badge = ((SfBadgeView)bindable).badge;
        badge.Text = (string)newValue;
        badge.IsVisible = !string.IsNullOrEmpty(badge.Text);
    }
}

/// <summary>
/// How the badge looks.
/// </summary>
public class BadgeSettings
{
    public double FontSize { get; set; }

    public FontAttributes FontAttributes { get; set; }

    public BadgeType Type { get; set; }

    public Brush Background { get; set; }

    public Color Stroke { get; set; }

    public double StrokeThickness { get; set; }

    public Color TextColor { get; set; }
}

public enum BadgeType
{
    None
}
