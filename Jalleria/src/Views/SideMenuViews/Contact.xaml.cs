/*
 * Code-behind for a contact page: each time the page appears it centres a street map on
 * coordinates read from resources, replaces its pins with one labelled red pin and turns on the
 * map gestures. Tap handlers build a tel: or mailto: URI from the tapped label's parameter and
 * hand it to the launcher, and a close button pops the page.
 */
using Jalleria.ViewModels.SideMenuViewModels;
using Maui.GoogleMaps;
using Microsoft.Maui.Controls;
using MapType = Maui.GoogleMaps.MapType;

namespace Jalleria.Views.SideMenuViews;

public partial class Contact
{
    public Contact()
    {
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // The map is rebuilt on every appearance, not only once in the constructor.
        SetupMap();
    }

    private void SetupMap()
    {
        map.MapType = MapType.Street;
        // Invariant culture keeps a resource value such as "41.99" parsing the same on devices
        // whose locale uses a comma as decimal separator.
        var position = new Position(
            double.Parse(Jalleria.Resources.AppResources.contact_latitude_param,
                System.Globalization.CultureInfo.InvariantCulture),
            double.Parse(Jalleria.Resources.AppResources.contact_longitude_param,
                System.Globalization.CultureInfo.InvariantCulture));
        // A 700 m radius around the pin; false skips the move animation.
        map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(700)), false);
        // Clearing first stops repeated appearances from stacking duplicate pins.
        map.Pins.Clear();

        // Додаваме Pin со наслов
        var pin = new Pin()
        {
            Label = Jalleria.Resources.AppResources.cybero_info,
            Address = Jalleria.Resources.AppResources.contact_adresa_value,
            Position = position,
            Icon = BitmapDescriptorFactory.DefaultMarker(Colors.Red),
        };
        map.Pins.Add(pin);

        // Овозможуваме интерактивни контроли
        map.UiSettings.ZoomGesturesEnabled = true;
        map.UiSettings.ZoomControlsEnabled = true;
        map.UiSettings.RotateGesturesEnabled = true;
        map.UiSettings.ScrollGesturesEnabled = true;
        map.UiSettings.TiltGesturesEnabled = true;
    }


    private void Close_OnClicked(object sender, EventArgs e)
    {
        Shell.Current.Navigation.PopAsync();
    }

    public void OnLabelTapped(object sender, EventArgs e)
    {
        try
        {
            // A cast or URI-format exception thrown here is caught and only logged.
            Launcher.OpenAsync(new Uri("tel:" + ((TappedEventArgs)e).Parameter));
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }
    
    /// <summary>
    /// Shared by the e-mail, corruption-report and data-protection labels. Each label hands over
    /// its address (the *_param resource) as the tap's parameter.
    /// </summary>
    public void OnLabelTapped2(object sender, EventArgs e)
    {
        try
        {
            // Same pattern as the phone handler, with a mailto: scheme instead.
            Launcher.OpenAsync(new Uri("mailto:" + ((TappedEventArgs)e).Parameter));
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }
}
