// Stand-in for the positions, distances, regions and markers of Maui.GoogleMaps (not served here).
namespace Maui.GoogleMaps;

public readonly struct Position
{
    public Position(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public double Latitude { get; }

    public double Longitude { get; }
}

/// <summary>A map radius; the map draws nothing, so it holds no value.</summary>
public readonly struct Distance
{
    public static Distance FromMeters(double meters) => new();
}

/// <summary>
/// A map region around its centre.
/// </summary>
public sealed class MapSpan
{
    private MapSpan(Position center)
    {
        Center = center;
    }

    public Position Center { get; }

    public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new(center);
}

/// <summary>
/// A pin's marker image; here the default marker in a colour.
/// </summary>
public sealed class BitmapDescriptor
{
    internal BitmapDescriptor(Color color)
    {
        Color = color;
    }

    public Color Color { get; }
}

public static class BitmapDescriptorFactory
{
    public static BitmapDescriptor DefaultMarker(Color color) => new(color);
}
