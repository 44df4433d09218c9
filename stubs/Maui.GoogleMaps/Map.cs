// Stand-in for Map of Maui.GoogleMaps (not served here): a map renderer that draws nothing. It
// keeps the map type, the region and the pins, and shows each pin as a tappable label whose tap is
// a click on that pin's info window.
using System.Collections.ObjectModel;

namespace Maui.GoogleMaps;

public class Map : ContentView
{
    private readonly VerticalStackLayout pinViews = new();
    private readonly ObservableCollection<Pin> pins = new();

    public Map()
    {
        Content = pinViews;
        pins.CollectionChanged += (sender, e) => ShowPins();
    }

    public event EventHandler<InfoWindowClickedEventArgs> InfoWindowClicked;

    public MapType MapType { get; set; }

    public IList<Pin> Pins => pins;

    /// <summary>
    /// The region last moved to.
    /// </summary>
    public MapSpan VisibleRegion { get; private set; }

    public UiSettings UiSettings { get; } = new();

    public void MoveToRegion(MapSpan mapSpan, bool animate = true) => VisibleRegion = mapSpan;

    private void ShowPins()
    {
        pinViews.Clear();
        foreach (var pin in pins)
        {
            var pinView = new Label { Text = pin.Label };
            pinView.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => InfoWindowClicked?.Invoke(this, new InfoWindowClickedEventArgs(pin))) });
            pinViews.Add(pinView);
        }
    }
}

public class Pin
{
    public string Label { get; set; }

    public string Address { get; set; }

    public Position Position { get; set; }

    public BitmapDescriptor Icon { get; set; }
}

public class InfoWindowClickedEventArgs : EventArgs
{
    internal InfoWindowClickedEventArgs(Pin pin)
    {
        Pin = pin;
    }

    public Pin Pin { get; }
}

/// <summary>
/// Which gestures the map takes.
/// </summary>
public class UiSettings
{
    public bool ZoomGesturesEnabled { get; set; }

    public bool ZoomControlsEnabled { get; set; }

    public bool RotateGesturesEnabled { get; set; }

    public bool ScrollGesturesEnabled { get; set; }

    public bool TiltGesturesEnabled { get; set; }
}

public enum MapType
{
    Street,
    Satellite,
    Hybrid,
    Terrain,
    None
}
