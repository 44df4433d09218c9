// Stand-in for SfAvatarView of Syncfusion.Maui.Core (not served here): a bordered view that shows
// a person's initials or picture.
using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.Core;

/// <summary>
/// Shows the initials of <see cref="AvatarName"/> with <see cref="ContentType.Initials"/>, and
/// <see cref="ImageSource"/> otherwise, inside a border.
/// </summary>
public class SfAvatarView : ContentView
{
    public static readonly BindableProperty ContentTypeProperty =
        BindableProperty.Create(nameof(ContentType), typeof(ContentType), typeof(SfAvatarView), ContentType.Custom, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView), null, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty AvatarNameProperty =
        BindableProperty.Create(nameof(AvatarName), typeof(string), typeof(SfAvatarView), null, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty InitialsTypeProperty =
        BindableProperty.Create(nameof(InitialsType), typeof(InitialsType), typeof(SfAvatarView), InitialsType.SingleCharacter, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty InitialsColorProperty =
        BindableProperty.Create(nameof(InitialsColor), typeof(Color), typeof(SfAvatarView), null, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty StrokeProperty =
        BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SfAvatarView), null, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty StrokeThicknessProperty =
        BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SfAvatarView), 0d, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty CornerRadiusProperty =
        BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SfAvatarView), default(CornerRadius), propertyChanged: OnAppearanceChanged);

    private readonly Border border = new();

    public SfAvatarView()
    {
        Content = border;
        Update();
    }

    public ContentType ContentType
    {
        get => (ContentType)GetValue(ContentTypeProperty);
        set => SetValue(ContentTypeProperty, value);
    }

    public ImageSource ImageSource
    {
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public string AvatarName
    {
        get => (string)GetValue(AvatarNameProperty);
        set => SetValue(AvatarNameProperty, value);
    }

    public InitialsType InitialsType
    {
        get => (InitialsType)GetValue(InitialsTypeProperty);
        set => SetValue(InitialsTypeProperty, value);
    }

    public Color InitialsColor
    {
        get => (Color)GetValue(InitialsColorProperty);
        set => SetValue(InitialsColorProperty, value);
    }

    public Color Stroke
    {
        get => (Color)GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    public double StrokeThickness
    {
        get => (double)GetValue(StrokeThicknessProperty);
        set => SetValue(StrokeThicknessProperty, value);
    }

    public CornerRadius CornerRadius
    {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    /// <summary>
    /// AvatarSize is only stored in this stub and never resizes the view, unlike Syncfusion's
    /// SfAvatarView, where it sets the avatar's size.
    /// </summary>
    public AvatarSize AvatarSize { get; set; }

    /// <summary>
    /// The first letter of the name; with <see cref="InitialsType.DoubleCharacter"/> the first
    /// letters of its first and last words.
    /// </summary>
    public string Initials
    {
        get
        {
            var words = (AvatarName ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            var initials = InitialsType == InitialsType.DoubleCharacter && words.Length > 1
                ? $"{words[0][0]}{words[^1][0]}"
                : words[0][0].ToString();
            return initials.ToUpperInvariant();
        }
    }

    private static void OnAppearanceChanged(BindableObject bindable, object oldValue, object newValue) => ((SfAvatarView)bindable).Update();

    private void Update()
    {
        border.Stroke = Stroke;
        border.StrokeThickness = StrokeThickness;
        border.StrokeShape = new RoundRectangle { CornerRadius = CornerRadius };
        // Every content type other than Initials shows ImageSource in this stub, so
        // AvatarCharacter gives no built-in avatar picture as it does in Syncfusion's
        // SfAvatarView.
        border.Content = ContentType == ContentType.Initials
            ? new Label { Text = Initials, TextColor = InitialsColor, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }
            : new Image { Source = ImageSource };
    }
}

public enum ContentType
{
    Custom,
    Initials,
    AvatarCharacter
}

public enum InitialsType
{
    SingleCharacter,
    DoubleCharacter
}

public enum AvatarSize
{
    Medium
}
