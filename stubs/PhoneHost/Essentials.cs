// Stand-ins for the phone's devices and system services behind Microsoft.Maui.Essentials
// (storage, app and device info, network, files, clipboard, camera, location, and the apps a
// link opens). MAUI only reaches these through internal setters, so they are set by reflection.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace PhoneHost;

/// <summary>Sets every Essentials stand-in of one phone.</summary>
internal static class Essentials
{
    public static void Install(Settings settings, Type app, Action<string> show, Func<string> photo, UiThread ui)
    {
        Directory.CreateDirectory(settings.DataFolder);
        var files = new PhoneFileSystem(settings.DataFolder);
        Set(typeof(SecureStorage), "SetDefault", new PhoneSecureStorage(Path.Combine(settings.DataFolder, "secure-storage.json"), settings.Platform == "Android" ? ui : null));
        Set(typeof(Preferences), "SetDefault", new PhonePreferences(Path.Combine(settings.DataFolder, "preferences.json")));
        Set(typeof(AppInfo), "SetCurrent", new PhoneAppInfo(app.Assembly.GetName()));
        // MAUI's own version tracking, built anew over the preferences and app info above.
        Set(typeof(VersionTracking), "SetDefault", null);
        Set(typeof(DeviceInfo), "SetCurrent", new PhoneDeviceInfo(DevicePlatform.Create(settings.Platform)));
        Set(typeof(Connectivity), "SetCurrent", new PhoneConnectivity());
        Set(typeof(FileSystem), "SetCurrent", files);
        Set(typeof(Clipboard), "SetDefault", new PhoneClipboard(show));
        Set(typeof(MediaPicker), "SetDefault", new PhoneMediaPicker(show, photo));
        var (latitude, longitude) = settings.Coordinates;
        Set(typeof(Geolocation), "SetDefault", new PhoneGeolocation(new Location(latitude, longitude)));
        var place = settings.Place.Split(',', 2);
        Set(typeof(Geocoding), "SetCurrent", new PhoneGeocoding(place[0].Trim(), place.Length > 1 ? place[1].Trim() : null));
        var apps = new PhoneApps(show);
        foreach (var api in new[] { typeof(Launcher), typeof(Browser), typeof(PhoneDialer), typeof(Email), typeof(Share) })
            Set(api, "SetDefault", apps);
    }

    private static void Set(Type api, string setter, object implementation) =>
        api.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, new[] { implementation });
}

/// <summary>String values kept in a JSON file; every change is written at once.</summary>
internal class JsonStore<T>
{
    private readonly string _path;
    protected readonly Dictionary<string, T> Values;

    protected JsonStore(string path)
    {
        _path = path;
        Values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, T>>(File.ReadAllText(path)) : new();
    }

    protected void Save()
    {
        lock (Values)
            File.WriteAllText(_path, JsonSerializer.Serialize(Values));
    }
}

/// <summary>
/// The phone's secure storage. Writes complete at once. On Android a read runs on a worker thread,
/// as Android's does, so an await on it lets the UI thread go on; the UI thread counts it as the
/// app being busy. On iOS (no UI thread given) a read completes at once.
/// </summary>
internal sealed class PhoneSecureStorage : JsonStore<string>, ISecureStorage
{
    private readonly UiThread _ui;

    public PhoneSecureStorage(string path, UiThread ui) : base(path) => _ui = ui;

    public Task<string> GetAsync(string key)
    {
        if (_ui == null)
            return Task.FromResult(Read(key));
        _ui.Begin();
        return Task.Run(() =>
        {
            try { return Read(key); }
            finally { _ui.End(); }
        });
    }

    private string Read(string key)
    {
        lock (Values)
            return Values.TryGetValue(key, out var value) ? value : null;
    }

    /// <summary>
    /// A null value or a blank key is stored as given here, whereas MAUI's SecureStorage throws
    /// ArgumentNullException for them.
    /// </summary>
    public Task SetAsync(string key, string value)
    {
        lock (Values)
            Values[key] = value;
        // Values go into the JSON file as plain text, whereas MAUI's secure storage keeps them in
        // the iOS Keychain or encrypts them with the Android Keystore.
        Save();
        return Task.CompletedTask;
    }

    public bool Remove(string key)
    {
        bool removed;
        lock (Values)
            removed = Values.Remove(key);
        Save();
        return removed;
    }

    public void RemoveAll()
    {
        lock (Values)
            Values.Clear();
        Save();
    }
}

/// <summary>The phone's preferences, one set of values per shared name.</summary>
internal sealed class PhonePreferences : JsonStore<Dictionary<string, string>>, IPreferences
{
    public PhonePreferences(string path) : base(path) { }

    private Dictionary<string, string> Shared(string sharedName)
    {
        lock (Values)
        {
            if (!Values.TryGetValue(sharedName ?? "", out var shared))
                Values[sharedName ?? ""] = shared = new();
            return shared;
        }
    }

    public bool ContainsKey(string key, string sharedName = null)
    {
        lock (Values)
            return Shared(sharedName).ContainsKey(key);
    }

    public void Remove(string key, string sharedName = null)
    {
        lock (Values)
            Shared(sharedName).Remove(key);
        Save();
    }

    public void Clear(string sharedName = null)
    {
        lock (Values)
            Shared(sharedName).Clear();
        Save();
    }

    /// <summary>
    /// Any type that Convert.ToString can turn into text is accepted here, whereas MAUI's
    /// Preferences throws NotSupportedException for types outside its supported list.
    /// </summary>
    public void Set<T>(string key, T value, string sharedName = null)
    {
        lock (Values)
        {
            if (value == null)
                Shared(sharedName).Remove(key);
            else
                Shared(sharedName)[key] = value is DateTime date ? date.ToString("O") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        Save();
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        lock (Values)
        {
            if (!Shared(sharedName).TryGetValue(key, out var text))
                return defaultValue;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return type == typeof(DateTime)
                ? (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                : (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}

internal sealed class PhoneAppInfo : IAppInfo
{
    private readonly AssemblyName _app;

    public PhoneAppInfo(AssemblyName app) => _app = app;

    public string PackageName => "com.example." + _app.Name!.ToLowerInvariant();
    public string Name => _app.Name;
    public string VersionString => Version.ToString(3);
    public Version Version => _app.Version ?? new Version(1, 0, 0);
    public string BuildString => Version.Revision.ToString(CultureInfo.InvariantCulture);
    /// <summary>
    /// The theme is always Light here, unlike MAUI, which reports the system's current theme.
    /// </summary>
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    /// <summary>
    /// Does nothing here, unlike MAUI, which opens the app's page in the system settings.
    /// </summary>
    public void ShowSettingsUI() { }
}

internal sealed class PhoneDeviceInfo : IDeviceInfo
{
    public PhoneDeviceInfo(DevicePlatform platform) => Platform = platform;

    public string Model => "Stand-in phone";
    public string Manufacturer => "PhoneHost";
    public string Name => "phone";
    public string VersionString => Version.ToString();
    public Version Version => new(14, 0);
    public DevicePlatform Platform { get; }
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

internal sealed class PhoneConnectivity : IConnectivity
{
    public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
    /// <summary>
    /// Access is always Internet and ConnectivityChanged drops every handler, so no handler ever
    /// runs, unlike MAUI, which raises the event when the network changes.
    /// </summary>
    public NetworkAccess NetworkAccess => NetworkAccess.Internet;
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}

internal sealed class PhoneFileSystem : IFileSystem
{
    public PhoneFileSystem(string dataFolder)
    {
        CacheDirectory = Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;
        AppDataDirectory = Directory.CreateDirectory(Path.Combine(dataFolder, "files")).FullName;
    }

    public string CacheDirectory { get; }
    public string AppDataDirectory { get; }
    /// <summary>
    /// Package files are read from the host's base directory rather than from the assets bundled in
    /// the app package.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

internal sealed class PhoneClipboard : IClipboard
{
    private readonly Action<string> _show;
    private string _text;

    public PhoneClipboard(Action<string> show) => _show = show;

    public bool HasText => !string.IsNullOrEmpty(_text);
    public event EventHandler<EventArgs> ClipboardContentChanged;

    /// <summary>
    /// The text stays in this object and never reaches a system clipboard, unlike MAUI, where other
    /// apps can read it.
    /// </summary>
    public Task SetTextAsync(string text)
    {
        _text = text;
        _show("copied: " + text);
        ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }

    public Task<string> GetTextAsync() => Task.FromResult(_text);
}

/// <summary>Camera and gallery: both hand over the file the user named with `photo FILE`, if any.</summary>
internal sealed class PhoneMediaPicker : IMediaPicker
{
    private readonly Action<string> _show;
    private readonly Func<string> _photo;

    public PhoneMediaPicker(Action<string> show, Func<string> photo)
    {
        _show = show;
        _photo = photo;
    }

    public bool IsCaptureSupported => true;

    public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Take("camera");
    public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Take("gallery");
    public async Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => (await Take("gallery")) is { } file ? new() { file } : new();
    /// <summary>
    /// Videos are never offered: picking or capturing one gives null or an empty list, as a user's
    /// cancel does in MAUI.
    /// </summary>
    public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => Task.FromResult<FileResult>(null);
    public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => Task.FromResult(new List<FileResult>());
    public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => Task.FromResult<FileResult>(null);

    private Task<FileResult> Take(string source)
    {
        var path = _photo();
        _show(path == null ? source + ": cancelled (no photo named)" : source + ": " + path);
        return Task.FromResult(path == null ? null : PhoneFile.Create(path));
    }
}

internal sealed class PhoneGeolocation : IGeolocation
{
    private readonly Location _location;

    public PhoneGeolocation(Location location) => _location = location;

    public bool IsListeningForeground => false;
    public bool IsEnabled => true;
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(new Location(_location));
    /// <summary>
    /// The request's accuracy and timeout and the cancellation token are ignored, and each call
    /// gives a copy of the one fixed location.
    /// </summary>
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(new Location(_location));
    /// <summary>
    /// Listening never starts, and LocationChanged and ListeningFailed drop their handlers, so
    /// foreground tracking never reports anything.
    /// </summary>
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(false);
    public void StopListeningForeground() { }
}

internal sealed class PhoneGeocoding : IGeocoding
{
    private readonly string _country;
    private readonly string _locality;

    public PhoneGeocoding(string country, string locality)
    {
        _country = country;
        _locality = locality;
    }

    public Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude) =>
        Task.FromResult<IEnumerable<Placemark>>(new[] { new Placemark { CountryName = _country, Locality = _locality, Location = new Location(latitude, longitude) } });

    /// <summary>
    /// No address gives any location here, whereas MAUI asks the platform's geocoder.
    /// </summary>
    public Task<IEnumerable<Location>> GetLocationsAsync(string address) => Task.FromResult(Enumerable.Empty<Location>());
}

/// <summary>The apps a link, a number, an e-mail or a share opens: each says what it got.</summary>
internal sealed class PhoneApps : ILauncher, IBrowser, IPhoneDialer, IEmail, IShare
{
    private readonly Action<string> _show;

    public PhoneApps(Action<string> show) => _show = show;

    public bool IsSupported => true;
    public bool IsComposeSupported => true;

    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    /// <summary>
    /// No app is launched: each call only reports what it got and returns true, where MAUI returns
    /// whether an app could open it.
    /// </summary>
    public Task<bool> OpenAsync(Uri uri) => Opened("opened: " + uri.OriginalString);
    public Task<bool> OpenAsync(OpenFileRequest request) => Opened("opened: " + request.File?.FullPath);
    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Opened("browser: " + uri.OriginalString);
    public void Open(string number) => _show("dialing: " + number);
    public Task ComposeAsync(EmailMessage message) => Opened($"e-mail to {string.Join(", ", message?.To ?? new())}: {message?.Subject}");
    public Task RequestAsync(ShareTextRequest request) => Opened($"shared: {request.Title}: {request.Text} {request.Uri}".Trim());
    public Task RequestAsync(ShareFileRequest request) => Opened("shared: " + request.File?.FullPath);
    public Task RequestAsync(ShareMultipleFilesRequest request) => Opened("shared: " + string.Join(", ", request.Files?.Select(file => file.FullPath) ?? Array.Empty<string>()));

    private Task<bool> Opened(string what)
    {
        _show(what);
        return Task.FromResult(true);
    }
}
