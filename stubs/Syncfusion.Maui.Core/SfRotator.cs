// Stand-in for SfRotator of Syncfusion.Maui.Rotator (not served here): its items side by side,
// each through ItemTemplate. It does not rotate on its own.
using System.Collections;
using Syncfusion.Maui.Core.Rotator;

namespace Syncfusion.Maui.Rotator;

public class SfRotator : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator), null, propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemsSource(((SfRotator)bindable).items, (IEnumerable)newValue));

    private readonly HorizontalStackLayout items = new();

    public SfRotator()
    {
        Content = items;
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => BindableLayout.GetItemTemplate(items);
        set => BindableLayout.SetItemTemplate(items, value);
    }

    public NavigationDirection NavigationDirection { get; set; }

    public bool EnableAutoPlay { get; set; }

    /// <summary>
    /// Only stored here; Syncfusion uses it as the auto-play interval.
    /// </summary>
    public int NavigationDelay { get; set; }

    public NavigationStripPosition NavigationStripPosition { get; set; }

    public DotsPlacement DotPlacement { get; set; }
}
