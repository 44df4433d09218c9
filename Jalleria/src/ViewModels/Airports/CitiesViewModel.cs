/*
 * Backs the list of cities for a country that arrives as a Shell query parameter. fetchData
 * replaces Cities with the discover API's result for Country, so it relies on the query property
 * having been applied first. Tapping a row navigates to the airports view with the tapped city's
 * name and the current country.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Models.Airports;
using Jalleria.Service;
using Syncfusion.Maui.ListView;
using System.Collections.ObjectModel;

namespace Jalleria.ViewModels.Airports
{
    [QueryProperty(nameof(Country), nameof(Country))]
    public partial class CitiesViewModel : ObservableObject
    {
        private readonly INavigationService _navigationService;
        private readonly IDiscoverApiService _discoverApiService;
        [ObservableProperty]
        private string _country;


        private Command<object> tappedCommand;
        public Command<object> TappedCommand
        {
            get
            {
                return tappedCommand;
            }
            set
            {
                tappedCommand = value;
            }
        }

        public ObservableCollection<City> Cities { get; set; } = new ObservableCollection<City>();

        public CitiesViewModel(INavigationService navigationService, IDiscoverApiService discoverApiService)
        {
            _navigationService = navigationService;
            _discoverApiService = discoverApiService;

            TappedCommand = new Command<object>(TappedCommandMethod);
        }

        public async Task fetchData()
        {
            // The list is cleared before the await, so the previous cities disappear while the
            // request is pending, and a failed request leaves the list empty.
            Cities.Clear();
            var citiesResponse = await _discoverApiService.GetCities(Country);

            foreach(var city in citiesResponse)
            {
                Cities.Add(city);

            }

        }

        private async void TappedCommandMethod(object obj)
        {
            // Expects the Syncfusion ItemTappedEventArgs as the command parameter, with the tapped
            // City as its DataItem.
            var tappedItemEventArgs = obj as ItemTappedEventArgs;
            City selectedCity = tappedItemEventArgs.DataItem as City;
            Dictionary<string, object> navigationParameters = new()
            {
                {"SelectedCity", selectedCity.Name },
                {"SelectedCountry", Country }
                

            };

            // The airports view receives both SelectedCity and SelectedCountry.
            await _navigationService.NavigateToAsync("AirportsView", navigationParameters);


        }

    }
}
