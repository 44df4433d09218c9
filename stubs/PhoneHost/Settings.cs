// The stand-in phone's settings: what a real phone would know from its storage, its position
// sensor and the network it is on.
using System.Globalization;

namespace PhoneHost;

/// <summary>
/// Settings of the stand-in phone. <see cref="FromEnvironment"/> reads them from environment
/// variables; each has a default.
/// </summary>
public sealed class Settings
{
    /// <summary>Folder that keeps SecureStorage, Preferences and the app's files (JALLERIA_DATA).</summary>
    public string DataFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "JalleriaPhone");

    /// <summary>
    /// Address every HTTP request of the app is sent to (JALLERIA_SERVER); when empty, the
    /// stand-in server is started in this process on 127.0.0.1 and a free port.
    /// </summary>
    public string Server { get; set; }

    /// <summary>The phone's position, "latitude,longitude" (JALLERIA_POSITION).</summary>
    public string Position { get; set; } = "41.9961,21.4316";

    /// <summary>What the geocoder names the position, "country,locality" (JALLERIA_PLACE).</summary>
    public string Place { get; set; } = "North Macedonia,Skopje";

    /// <summary>The platform the phone reports, Android or iOS (JALLERIA_PLATFORM).</summary>
    public string Platform { get; set; } = "Android";

    public static Settings FromEnvironment()
    {
        var settings = new Settings();
        settings.DataFolder = Read("JALLERIA_DATA") ?? settings.DataFolder;
        settings.Server = Read("JALLERIA_SERVER");
        settings.Position = Read("JALLERIA_POSITION") ?? settings.Position;
        settings.Place = Read("JALLERIA_PLACE") ?? settings.Place;
        settings.Platform = Read("JALLERIA_PLATFORM") ?? settings.Platform;
        return settings;
    }

    internal (double Latitude, double Longitude) Coordinates
    {
        get
        {
            var parts = Position.Split(',');
            return (double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }

    private static string Read(string name)
    {
        var value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrWhiteSpace(value) ? null : value;
    }
}
