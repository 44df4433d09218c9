// Stand-in for the Maui.GoogleMaps.Hosting start-up call (not served here). The map draws nothing,
// so the API key is not used.
namespace Maui.GoogleMaps.Hosting;

public static class MapsHostBuilderExtensions
{
    public static MauiAppBuilder UseGoogleMaps(this MauiAppBuilder builder, string apiKey = null) => builder;
}
