/*
 * Backs the lounge list screen. Navigation query parameters fill SelectedCountry, SelectedCity and
 * OpenDciPopup, and fetchData resolves a country and city, loads their lounges through
 * IDiscoverApiService and copies them into the bound Airports collection. When no place was passed
 * in, fetchData tries the device location, then the first city the API lists for that country,
 * then North Macedonia and Skopje as a last resort. The commands open the country, city and
 * lounge-detail views, passing the current country or the tapped Airport as navigation parameters,
 * or launch an external login page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Service;
using Jalleria.Models.Airports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Microsoft.Maui.Devices.Sensors;
using Jalleria.Models;
using Syncfusion.Maui.ListView;

namespace Jalleria.ViewModels.Airports
{
    [QueryProperty(nameof(SelectedCountry), "SelectedCountry")]
    [QueryProperty(nameof(SelectedCity), "SelectedCity")]
    [QueryProperty(nameof(OpenDciPopup), "OpenDciPopup")]

    public partial class AirportsViewModel : ObservableObject
    {
        readonly INavigationService _navigationService;
        readonly IDiscoverApiService _discoverApiService;

        [ObservableProperty]
        string selectedCountry;

        [ObservableProperty]
        string selectedCity;

        [ObservableProperty]
        bool openDciPopup;
        public ObservableCollection<Airport> Airports { get; set; } = new ObservableCollection<Airport>();

        public AirportsViewModel(INavigationService navigationService, IDiscoverApiService discoverApiService)
        {
            _navigationService = navigationService;
            _discoverApiService = discoverApiService;

            // TappedCommand receives the list view's tap event args as a plain object, which
            // TappedCommandMethod unwraps.
            TappedCommand = new Command<object>(TappedCommandMethod);
        }

        [RelayCommand]
        async Task CustomBack()
        {
            await Shell.Current.GoToAsync("///CybeRoInfo");
        }

        public async Task fetchData()
        {
            List<Airport> airports = new List<Airport>();
            List<City> cities = new List<City>();
            // Both null means the page opened without a place. With only the city set, the else
            // branch runs and GetAirports sends an empty country.
            if (SelectedCountry == null && SelectedCity == null)
            {
                var locatedPlacemark = await GetPlacemarkAsync();

                if (locatedPlacemark != null)
                {
                    airports = await _discoverApiService.GetAirports(locatedPlacemark.CountryName, locatedPlacemark.Locality);

                    // The placemark's Locality may not match any city the API knows. Falling back
                    // to the first city listed for that country keeps the results within the
                    // located country.
                    if(airports == null || airports.Count == 0)
                    {
                        
                        cities = await _discoverApiService.GetCities(locatedPlacemark.CountryName);
                        if(cities != null && cities.Count > 0)
                        {
                            SelectedCountry = locatedPlacemark.CountryName;
                            SelectedCity = cities[0].Name;
                            airports = await _discoverApiService.GetAirports(SelectedCountry, SelectedCity);

                        }
                    }
                    else
                    {
                        SelectedCountry = locatedPlacemark.CountryName;
                        SelectedCity = locatedPlacemark.Locality;
                    }
                }
                // Also reached when no placemark was found, because airports is still the empty
                // list created above.
                if (airports == null || airports.Count == 0)
                {
                    SelectedCountry = "North Macedonia";
                    SelectedCity = "Skopje";
                    airports = await _discoverApiService.GetAirports(SelectedCountry, SelectedCity);
                }
            }
            else
            {
                // A country chosen without a city gets the first city the API lists for it. If
                // none are listed, SelectedCity stays null and is sent as empty.
                if(SelectedCity == null)
                {
                    cities = await _discoverApiService.GetCities(SelectedCountry);
                    if (cities != null && cities.Count > 0)
                        SelectedCity = cities[0].Name;

                }
                airports = await _discoverApiService.GetAirports(SelectedCountry, SelectedCity);

                if (airports == null || airports.Count == 0)
                {
                    SelectedCountry = "North Macedonia";
                    SelectedCity = "Skopje";
                    airports = await _discoverApiService.GetAirports(SelectedCountry, SelectedCity);
                }

            }


            // Cleared before the null check, so a failed load leaves the list empty rather than
            // showing the previous place's lounges.
            this.Airports.Clear();

            if (airports == null)
                return;

            foreach (var item in airports)
            {
                Airports.Add(item);
            }
        }

        /// <summary>
        /// Uses the cached last known fix when present and otherwise requests a fresh
        /// medium-accuracy fix. Any exception, such as denied permission, yields null, and so does
        /// an empty geocoding result.
        /// </summary>
        private async Task<Placemark?> GetPlacemarkAsync()
        {
            try
            {
                // Get the last known or current location
                var location = await Geolocation.GetLastKnownLocationAsync()
                               ?? await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));

                if (location != null)
                {
                    // Reverse geocode to get the Placemark
                    var placemarks = await Geocoding.GetPlacemarksAsync(location);
                    var placemark = placemarks?.FirstOrDefault();
                    if (placemark != null)
                    {

                        return placemark;
                    }
                }
            }
            catch (Exception ex)
            {
                // Handle any errors, e.g., permission denied or location unavailable
                return null;
            }

            return null; // Return null if no placemark is found
        }

        [RelayCommand]
        async Task CountrySelect()
        {
            await _navigationService.NavigateToAsync($"{nameof(Views.CybeRoInfo.Airports.CountriesView)}", null);
        }

        [RelayCommand]
        async Task OpenPriortyPassLogin()
        {
            await Launcher.OpenAsync("https://prioritypass.com/cybero/login");
        }

        [RelayCommand]
        async Task CitySelect()
        {
            var nav = new Dictionary<string, object>();
            // CitiesView receives the current country under the "Country" key; a null
            // SelectedCountry is passed as is.
            nav.Add("Country", SelectedCountry);
            await _navigationService.NavigateToAsync($"{nameof(Views.CybeRoInfo.Airports.CitiesView)}", nav);
        }
        public Command<object> TappedCommand { get; set; }


        async void TappedCommandMethod(object obj)
        {
            // Expects the Syncfusion ItemTappedEventArgs, whose DataItem is the tapped Airport.
            // That Airport is passed to the details view under the "Airport" key.
            var selectedAirport = (obj as ItemTappedEventArgs).DataItem as Airport;

            var nav = new Dictionary<string, object>();
            nav.Add("Airport", selectedAirport);
            await _navigationService.NavigateToAsync($"{nameof(Views.CybeRoInfo.Airports.AirportDetailsView)}", nav);

        }

    }
}
