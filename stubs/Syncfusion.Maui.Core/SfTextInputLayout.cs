// Stand-in for SfTextInputLayout and LabelStyle of Syncfusion.Maui.Core (not served here): a
// layout that shows its hint above the input it hosts and its error text below it.
namespace Syncfusion.Maui.Core;

/// <summary>
/// Hosts one input view (an Entry, Editor or combo box) between a hint label and an error label.
/// The error label shows <see cref="ErrorText"/> while <see cref="HasError"/> is true. The layout
/// goes to the visual state "Error" while it has an error, otherwise to "Focused" while the input
/// has focus, and to "Normal".
/// </summary>
[ContentProperty(nameof(Content))]
public class SfTextInputLayout : VerticalStackLayout
{
    public static readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTextInputLayout), null, propertyChanged: OnContentChanged);

    public static readonly BindableProperty HintProperty =
        BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout));

    public static readonly BindableProperty HasErrorProperty =
        BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false, propertyChanged: (bindable, oldValue, newValue) => ((SfTextInputLayout)bindable).ChangeVisualState());

    public static readonly BindableProperty ErrorTextProperty =
        BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout));

    public static readonly BindableProperty EnablePasswordVisibilityToggleProperty =
        BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false, propertyChanged: (bindable, oldValue, newValue) => ((SfTextInputLayout)bindable).UpdatePasswordToggle());

    public static readonly BindableProperty HintLabelStyleProperty =
        BindableProperty.Create(nameof(HintLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), null, propertyChanged: OnHintLabelStyleChanged);

    /// <summary>
    /// Stroke, ContainerType and ContainerBackground are only stored in this stub; Syncfusion draws
    /// the container's border and fill from them.
    /// </summary>
    public static readonly BindableProperty StrokeProperty =
        BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SfTextInputLayout));

    public static readonly BindableProperty ContainerTypeProperty =
        BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

    public static readonly BindableProperty ContainerBackgroundProperty =
        BindableProperty.Create(nameof(ContainerBackground), typeof(Brush), typeof(SfTextInputLayout));

    private readonly Label hintLabel = new();
    private readonly Label errorLabel = new();
    private readonly Button passwordToggle = new() { Text = "👁" };

    public SfTextInputLayout()
    {
        hintLabel.SetBinding(Label.TextProperty, new Binding(nameof(Hint), source: this));
        errorLabel.SetBinding(Label.TextProperty, new Binding(nameof(ErrorText), source: this));
        errorLabel.SetBinding(IsVisibleProperty, new Binding(nameof(HasError), source: this));
        passwordToggle.Clicked += (sender, e) => ((Entry)Content).IsPassword = !((Entry)Content).IsPassword;
        Add(hintLabel);
        Add(errorLabel);
    }

    public View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public string Hint
    {
        get => (string)GetValue(HintProperty);
        set => SetValue(HintProperty, value);
    }

    public bool HasError
    {
        get => (bool)GetValue(HasErrorProperty);
        set => SetValue(HasErrorProperty, value);
    }

    public string ErrorText
    {
        get => (string)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    /// <summary>
    /// Masks a hosted Entry and shows a button that unmasks and masks it again.
    /// </summary>
    public bool EnablePasswordVisibilityToggle
    {
        get => (bool)GetValue(EnablePasswordVisibilityToggleProperty);
        set => SetValue(EnablePasswordVisibilityToggleProperty, value);
    }

    public LabelStyle HintLabelStyle
    {
        get => (LabelStyle)GetValue(HintLabelStyleProperty);
        set => SetValue(HintLabelStyleProperty, value);
    }

    public Color Stroke
    {
        get => (Color)GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    public ContainerType ContainerType
    {
        get => (ContainerType)GetValue(ContainerTypeProperty);
        set => SetValue(ContainerTypeProperty, value);
    }

    public Brush ContainerBackground
    {
        get => (Brush)GetValue(ContainerBackgroundProperty);
        set => SetValue(ContainerBackgroundProperty, value);
    }

    protected override void ChangeVisualState()
    {
        if (HasError)
        {
            VisualStateManager.GoToState(this, "Error");
        }
        else if (IsEnabled && Content?.IsFocused == true)
        {
            VisualStateManager.GoToState(this, VisualStateManager.CommonStates.Focused);
        }
        else
        {
            base.ChangeVisualState();
        }
    }

    private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var layout = (SfTextInputLayout)bindable;
        if (oldValue is View oldView)
        {
            oldView.Focused -= layout.OnContentFocusChanged;
            oldView.Unfocused -= layout.OnContentFocusChanged;
            layout.Remove(oldView);
        }
        if (newValue is View newView)
        {
            newView.Focused += layout.OnContentFocusChanged;
            newView.Unfocused += layout.OnContentFocusChanged;
            layout.Insert(1, newView);
        }
        layout.UpdatePasswordToggle();
    }

    private static void OnHintLabelStyleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var hintLabel = ((SfTextInputLayout)bindable).hintLabel;
        if (newValue is LabelStyle style)
        {
            hintLabel.TextColor = style.TextColor;
            if (style.FontSize > 0)
            {
                hintLabel.FontSize = style.FontSize;
            }
        }
    }

    private void OnContentFocusChanged(object sender, FocusEventArgs e) => ChangeVisualState();

    private void UpdatePasswordToggle()
    {
        Remove(passwordToggle);
        if (EnablePasswordVisibilityToggle && Content is Entry entry)
        {
            entry.IsPassword = true;
            Insert(IndexOf(entry) + 1, passwordToggle);
        }
    }
}

/// <summary>
/// The font size and colour of the hint label.
/// </summary>
public class LabelStyle
{
    public double FontSize { get; set; }

    public Color TextColor { get; set; }
}

public enum ContainerType
{
    Filled,
    Outlined
}
