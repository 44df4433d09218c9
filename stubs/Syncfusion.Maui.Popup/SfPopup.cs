// Stand-in for SfPopup and PopupStyle of Syncfusion.Maui.Popup (not served here): a view that,
// while open, shows a header and the content made from its ContentTemplate.
namespace Syncfusion.Maui.Popup;

/// <summary>
/// Closed, it is hidden and empty. Opened (<see cref="Show(bool)"/> or <see cref="IsOpen"/>), it
/// shows <see cref="HeaderTitle"/>, a close button with <see cref="ShowCloseButton"/>, and a new
/// view from <see cref="ContentTemplate"/>, which takes the popup's BindingContext.
/// <see cref="IsOpen"/> binds both ways by default, so closing reaches the view model.
/// </summary>
public class SfPopup : ContentView
{
    public static readonly BindableProperty IsOpenProperty =
        BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopup), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => ((SfPopup)bindable).UpdateContent());

    public static readonly BindableProperty HeaderTitleProperty =
        BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(SfPopup));

    public SfPopup()
    {
        IsVisible = false;
    }

    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    public string HeaderTitle
    {
        get => (string)GetValue(HeaderTitleProperty);
        set => SetValue(HeaderTitleProperty, value);
    }

    public bool ShowHeader { get; set; } = true;

    public bool ShowCloseButton { get; set; }

    public double HeaderHeight { get; set; }

    public PopupAutoSizeMode AutoSizeMode { get; set; }

    public PopupStyle PopupStyle { get; set; } = new();

    public DataTemplate ContentTemplate { get; set; }

    public void Show(bool isFullScreen = false) => IsOpen = true;

    /// <summary>
    /// Opens the popup; the position is not kept here.
    /// </summary>
    public void Show(double x, double y) => IsOpen = true;

    public void Dismiss() => IsOpen = false;

    private void UpdateContent()
    {
        IsVisible = IsOpen;
        if (!IsOpen)
        {
            Content = null;
            return;
        }

        var layout = new VerticalStackLayout { Background = PopupStyle.PopupBackground };
        if (ShowHeader)
        {
            var header = new Label { FontFamily = PopupStyle.HeaderFontFamily, FontSize = PopupStyle.HeaderFontSize };
            header.SetBinding(Label.TextProperty, new Binding(nameof(HeaderTitle), source: this));
            layout.Add(header);
        }
        if (ShowCloseButton)
        {
            var closeButton = new Button { Text = "X" };
            closeButton.Clicked += (sender, e) => Dismiss();
            layout.Add(closeButton);
        }
        if (ContentTemplate?.CreateContent() is View content)
        {
            layout.Add(content);
        }
        Content = layout;
    }
}

/// <summary>
/// The colours, corners and header font of a popup.
/// </summary>
public class PopupStyle : BindableObject
{
    public static readonly BindableProperty PopupBackgroundProperty =
        BindableProperty.Create(nameof(PopupBackground), typeof(Brush), typeof(PopupStyle));

    public static readonly BindableProperty OverlayColorProperty =
        BindableProperty.Create(nameof(OverlayColor), typeof(Brush), typeof(PopupStyle));

    public Brush PopupBackground
    {
        get => (Brush)GetValue(PopupBackgroundProperty);
        set => SetValue(PopupBackgroundProperty, value);
    }

    public Brush OverlayColor
    {
        get => (Brush)GetValue(OverlayColorProperty);
        set => SetValue(OverlayColorProperty, value);
    }

    public CornerRadius CornerRadius { get; set; }

    public string HeaderFontFamily { get; set; }

    public double HeaderFontSize { get; set; } = 14;
}

public enum PopupAutoSizeMode
{
    None,
    Width,
    Height
}
