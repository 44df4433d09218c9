// Stand-in for SfButton of Syncfusion.Maui.Buttons (not served here): a MAUI Button with the
// button settings the app gives it.
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Buttons;

/// <summary>
/// A Button: a click raises Clicked and runs Command. <see cref="StrokeThickness"/> is the width
/// of its border.
/// </summary>
public class SfButton : Button
{
    public static readonly BindableProperty StrokeThicknessProperty =
        BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SfButton), 0d, propertyChanged: (bindable, oldValue, newValue) => ((SfButton)bindable).BorderWidth = (double)newValue);

    public static readonly BindableProperty ShowIconProperty =
        BindableProperty.Create(nameof(ShowIcon), typeof(bool), typeof(SfButton), false);

    public static readonly BindableProperty ImageSizeProperty =
        BindableProperty.Create(nameof(ImageSize), typeof(double), typeof(SfButton), 0d);

    public static readonly BindableProperty ImageAlignmentProperty =
        BindableProperty.Create(nameof(ImageAlignment), typeof(Alignment), typeof(SfButton), Alignment.Left);

    public double StrokeThickness
    {
        get => (double)GetValue(StrokeThicknessProperty);
        set => SetValue(StrokeThicknessProperty, value);
    }

    public bool ShowIcon
    {
        get => (bool)GetValue(ShowIconProperty);
        set => SetValue(ShowIconProperty, value);
    }

    public double ImageSize
    {
        get => (double)GetValue(ImageSizeProperty);
        set => SetValue(ImageSizeProperty, value);
    }

    public Alignment ImageAlignment
    {
        get => (Alignment)GetValue(ImageAlignmentProperty);
        set => SetValue(ImageAlignmentProperty, value);
    }
}
