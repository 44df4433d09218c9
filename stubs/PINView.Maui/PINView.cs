// Stand-in for PINView of PINView.Maui (not served here): a row of PIN boxes, filled one per
// character of PINValue.
using Microsoft.Maui.Controls.Shapes;

namespace PINView.Maui;

/// <summary>
/// Shows <see cref="PINLength"/> boxes. The first PINValue.Length of them are filled with
/// <see cref="Color"/> and hold the character, or a dot with <see cref="IsPassword"/>; the rest
/// have <see cref="BoxBackgroundColor"/>.
/// </summary>
public class PINView : ContentView
{
    public static readonly BindableProperty PINValueProperty =
        BindableProperty.Create(nameof(PINValue), typeof(string), typeof(PINView), null, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty PINLengthProperty =
        BindableProperty.Create(nameof(PINLength), typeof(int), typeof(PINView), 4, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty IsPasswordProperty =
        BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(PINView), false, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(PINView), Colors.Black, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty BoxBackgroundColorProperty =
        BindableProperty.Create(nameof(BoxBackgroundColor), typeof(Color), typeof(PINView), Colors.LightGray, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty BoxBorderColorProperty =
        BindableProperty.Create(nameof(BoxBorderColor), typeof(Color), typeof(PINView), Colors.Transparent, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty BoxSizeProperty =
        BindableProperty.Create(nameof(BoxSize), typeof(double), typeof(PINView), 20d, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty BoxSpacingProperty =
        BindableProperty.Create(nameof(BoxSpacing), typeof(double), typeof(PINView), 10d, propertyChanged: OnAppearanceChanged);

    public static readonly BindableProperty BoxShapeProperty =
        BindableProperty.Create(nameof(BoxShape), typeof(BoxShapeType), typeof(PINView), BoxShapeType.Circle, propertyChanged: OnAppearanceChanged);

    private readonly HorizontalStackLayout boxes = new();

    /// <summary>
    /// Only the boxes are built here, so the view takes no keyboard input and PINValue changes only
    /// when set in code. This differs from PINView.Maui, where tapping the boxes brings up the
    /// keyboard for typing the PIN.
    /// </summary>
    public PINView()
    {
        Content = boxes;
        Draw();
    }

    public string PINValue
    {
        get => (string)GetValue(PINValueProperty);
        set => SetValue(PINValueProperty, value);
    }

    public int PINLength
    {
        get => (int)GetValue(PINLengthProperty);
        set => SetValue(PINLengthProperty, value);
    }

    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    public Color BoxBackgroundColor
    {
        get => (Color)GetValue(BoxBackgroundColorProperty);
        set => SetValue(BoxBackgroundColorProperty, value);
    }

    public Color BoxBorderColor
    {
        get => (Color)GetValue(BoxBorderColorProperty);
        set => SetValue(BoxBorderColorProperty, value);
    }

    public double BoxSize
    {
        get => (double)GetValue(BoxSizeProperty);
        set => SetValue(BoxSizeProperty, value);
    }

    public double BoxSpacing
    {
        get => (double)GetValue(BoxSpacingProperty);
        set => SetValue(BoxSpacingProperty, value);
    }

    public BoxShapeType BoxShape
    {
        get => (BoxShapeType)GetValue(BoxShapeProperty);
        set => SetValue(BoxShapeProperty, value);
    }

    private static void OnAppearanceChanged(BindableObject bindable, object oldValue, object newValue) => ((PINView)bindable).Draw();

    private void Draw()
    {
        var pin = PINValue ?? "";
        boxes.Clear();
        boxes.Spacing = BoxSpacing;
        for (var i = 0; i < PINLength; i++)
        {
            var filled = i < pin.Length;
            boxes.Add(new Border
            {
                WidthRequest = BoxSize,
                HeightRequest = BoxSize,
                StrokeShape = BoxShape == BoxShapeType.Circle ? new Ellipse() : new Rectangle(),
                Stroke = BoxBorderColor,
                Background = filled ? Color : BoxBackgroundColor,
                Content = new Label { Text = !filled ? "" : IsPassword ? "●" : pin[i].ToString() }
            });
        }
    }
}

public enum BoxShapeType
{
    Circle,
    Square
}
