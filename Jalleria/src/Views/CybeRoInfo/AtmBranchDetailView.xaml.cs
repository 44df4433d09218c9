/*
 * Shows one ATM or branch entry from the view model on a map, and rebuilds the map each time the
 * page appears or an entry is tapped. Each rebuild clears the pins and centres a 700 m region on
 * the entry's coordinates. It adds a red pin for the entry and a dark-blue pin for each nearby
 * entry with usable coordinates. If the entry has no coordinates, the map is centred on the
 * device's last known location instead and gets no pins. Tapping a pin's info window asks for
 * confirmation, then opens that position in an external maps app or site.
 */
using Jalleria.Models;
using System.Threading.Tasks;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;
using Jalleria.Service;
using Jalleria.ViewModels;
using Jalleria.Resources;
using System.Globalization;

namespace Jalleria.Views.CybeRoInfo;

public partial class AtmBranchDetailView : ContentPage
{
    private readonly AtmBranchDetailViewModel _viewModel;
    private readonly IAlertService _alertService;
    /// <summary>
    /// Set once the info-window handler is attached, so later rebuilds from appearances or taps
    /// don't stack extra handlers that would each show a prompt.
    /// </summary>
    private bool _infoWindowClickedSubscribed;

    public AtmBranchDetailView(AtmBranchDetailViewModel viewModel, IAlertService alertService)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        _alertService = alertService;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // This is an async void override, so SetupMapAsync catches and logs its own errors rather
        // than letting them escape.
        await SetupMapAsync();
    }

    private async void Atm_Tapped(object sender, EventArgs e)
    {
        // The tap command makes the tapped entry the shown one; the map is then rebuilt for it.
        _viewModel.TappedCommand.Execute(e);
        // Rebuilds after the command runs, so the map reflects whatever entry the command left in
        // AtmBranch.
        await SetupMapAsync();
    }

    private async Task SetupMapAsync()
    {
        try
        {
            if (_viewModel?.AtmBranch == null)
            {
                System.Console.WriteLine("AtmBranch data is null, cannot setup map");
                return;
            }

            map.MapType = Maui.GoogleMaps.MapType.Street;
            // Pins are cleared before the coordinate checks, so a rebuild that bails out early
            // leaves an empty map rather than stale pins.
            map.Pins.Clear();

            // Only blank strings or the exact string "0" count as missing here; other values go on
            // to parsing.
            if (string.IsNullOrWhiteSpace(_viewModel.AtmBranch.Latitude) ||
                string.IsNullOrWhiteSpace(_viewModel.AtmBranch.Longitude) ||
                _viewModel.AtmBranch.Latitude == "0" ||
                _viewModel.AtmBranch.Longitude == "0")
            {
                try
                {
                    // This returns a cached fix and can be null, in which case the map keeps its
                    // current region.
                    var location = await Geolocation.Default.GetLastKnownLocationAsync();
                    if (location != null)
                    {
                        var span = Maui.GoogleMaps.MapSpan.FromCenterAndRadius(
                            new Maui.GoogleMaps.Position(location.Latitude, location.Longitude),
                            Maui.GoogleMaps.Distance.FromMeters(700));
                        map.MoveToRegion(span, false);
                    }
                    // Returns without adding pins or attaching the info-window handler, because
                    // there is no entry position to mark.
                    return;
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine($"Geolocation failed: {ex.Message}");
                    return;
                }
            }

            // Invariant culture means "44.4268" parses as 44.4268, while "44,4268" fails and ends
            // setup with the map cleared.
            if (!double.TryParse(_viewModel.AtmBranch.Latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude) ||
                !double.TryParse(_viewModel.AtmBranch.Longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude))
            {
                System.Console.WriteLine($"Failed to parse coordinates: {_viewModel.AtmBranch.Latitude}, {_viewModel.AtmBranch.Longitude}");
                return;
            }

            var position = new Maui.GoogleMaps.Position(latitude, longitude);
            var mapSpan = Maui.GoogleMaps.MapSpan.FromCenterAndRadius(position, Maui.GoogleMaps.Distance.FromMeters(700));
            map.MoveToRegion(mapSpan, false);

            var pin = new Maui.GoogleMaps.Pin
            {
                Label = _viewModel.AtmBranch.Name ?? "ATM",
                Address = _viewModel.AtmBranch.Address ?? "",
                Position = position,
                Icon = Maui.GoogleMaps.BitmapDescriptorFactory.DefaultMarker(Colors.Red)
            };
            map.Pins.Add(pin);

            if (_viewModel.NearestAtms != null)
            {
                foreach (var nearestAtm in _viewModel.NearestAtms)
                {
                    // Each nearby entry must pass every check; any entry that is null, blank,
                    // exactly "0" or unparsable is skipped without a pin.
                    if (nearestAtm != null &&
                        !string.IsNullOrWhiteSpace(nearestAtm.Latitude) &&
                        !string.IsNullOrWhiteSpace(nearestAtm.Longitude) &&
                        nearestAtm.Latitude != "0" &&
                        nearestAtm.Longitude != "0" &&
                        double.TryParse(nearestAtm.Latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double nearestLatitude) &&
                        double.TryParse(nearestAtm.Longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double nearestLongitude))
                    {
                        var nearestPin = new Maui.GoogleMaps.Pin
                        {
                            Label = nearestAtm.Name ?? "ATM",
                            Address = nearestAtm.Address ?? "",
                            Position = new Maui.GoogleMaps.Position(nearestLatitude, nearestLongitude),
                            Icon = Maui.GoogleMaps.BitmapDescriptorFactory.DefaultMarker(Color.FromRgb(3, 26, 110))
                        };
                        map.Pins.Add(nearestPin);
                    }
                }
            }

            map.UiSettings.ZoomGesturesEnabled = true;
            map.UiSettings.ZoomControlsEnabled = true;
            map.UiSettings.RotateGesturesEnabled = true;
            map.UiSettings.ScrollGesturesEnabled = true;
            map.UiSettings.TiltGesturesEnabled = true;

            // The handler is only attached after a rebuild that reaches this point, so it is added
            // once, on the first rebuild that places pins.
            if (_infoWindowClickedSubscribed)
            {
                return;
            }
            _infoWindowClickedSubscribed = true;

            map.InfoWindowClicked += async (s, e) =>
            {
                try
                {
                    // Uses the tapped pin's own position, so nearby pins open their own location
                    // and not the main entry's.
                    var position = e.Pin.Position;
                    string mapsUrl;
                    if (Microsoft.Maui.Devices.DeviceInfo.Current.Platform == DevicePlatform.iOS)
                    {
                        mapsUrl = $"maps://?q={position.Latitude},{position.Longitude}";
                    }
                    else
                    {
                        mapsUrl = $"https://www.google.com/maps/search/?api=1&query={position.Latitude},{position.Longitude}";
                    }

                    // The pin label fills the resource's format placeholder, falling back to
                    // "Location" when the label is null.
                    var answer = await _alertService.ShowConfirmationAsync(
                        AppResources.open_in_maps_title,
                        string.Format(AppResources.open_in_maps_message, e.Pin.Label ?? "Location"),
                        AppResources.yes,
                        AppResources.no);
                    
                    if (answer)
                    {
                        await Microsoft.Maui.ApplicationModel.Launcher.Default.OpenAsync(new Uri(mapsUrl));
                    }
                }
                catch (Exception ex)
                {
                    // Failures in the prompt, the URI or the launcher end up here, so the user
                    // sees an alert instead of nothing.
                    System.Console.WriteLine($"Error opening maps: {ex.Message}");
                    await _alertService.ShowAlertAsync("Error", "Unable to open Maps.", "OK");
                }
            };
        }
        catch (Exception ex)
        {
            // Errors during setup are only logged, and the page stays with whatever map state was
            // reached.
            System.Console.WriteLine($"Error setting up map: {ex.Message}");
        }
    }
}
