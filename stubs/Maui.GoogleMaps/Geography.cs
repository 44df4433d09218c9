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

public readonly struct Distance
{
    private Distance(double meters)
    {
        Meters = meters;
    }

    public double Meters { get; }

    public static Distance FromMeters(double meters) => new(meters);
}

/// <summary>
/// A map region: a centre and a radius around it.
/// </summary>
public sealed class MapSpan
{
    private MapSpan(Position center, Distance radius)
    {
        Center = center;
        Radius = radius;
    }

    public Position Center { get; }

    public Distance Radius { get; }

    public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new(center, radius);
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
