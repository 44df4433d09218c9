/*
 * Backs the country list that starts the airports browse. fetchData reloads Countries from the
 * discover API. Tapping a country navigates to the airports view, passing only that country's
 * name.
 */
using Jalleria.Models.Airports;
using Jalleria.Service;
using System.Collections.ObjectModel;
using Syncfusion.Maui.ListView;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Jalleria.ViewModels.Airports
{
    public class CountriesViewModel : ObservableObject
    {
        private readonly INavigationService _navigationService;
        private readonly IDiscoverApiService _discoverApiService;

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


        public ObservableCollection<Country> Countries { get; set; } = new ObservableCollection<Country>();

        public CountriesViewModel(INavigationService navigationService, IDiscoverApiService discoverApiService)
        {
            _navigationService = navigationService;
            _discoverApiService = discoverApiService;

          
            // The command is built once here, and the list view supplies the tap arguments as its
            // parameter.
            TappedCommand = new Command<object>(TappedCommandMethod);
        }

        public async Task fetchData()
        {

            var countriesResponse = await _discoverApiService.GetCountries();
            // The list is cleared only after the request returns, so the old list stays visible
            // while loading and is kept if the request throws.
            Countries.Clear();

            foreach (var country in countriesResponse)
            {
                Countries.Add(country);
            }

        }

        private async void TappedCommandMethod(object obj)
        {
            // The tap arguments' DataItem is cast to Country; the tapped row must hold a Country
            // for the Name lookup below.
            var tappedItemEventArgs = obj as ItemTappedEventArgs;
            Country selectedCountry = tappedItemEventArgs.DataItem as Country;
            Dictionary<string, object> navigationParameters = new()
            {
                {"SelectedCountry", selectedCountry.Name }
                

            };


            // Only SelectedCountry is passed, with no SelectedCity key, so the airports view gets
            // the country alone.
            await _navigationService.NavigateToAsync("AirportsView", navigationParameters);
        }
    }
}
