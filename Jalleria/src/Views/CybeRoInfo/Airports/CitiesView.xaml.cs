/*
 * Shows the view model's cities as a list grouped by initial and filtered by search text, fetching
 * the data each time the page appears.
 */
using Jalleria.ViewModels.Airports;
using Syncfusion.Maui.DataSource;
using Syncfusion.Maui.ListView;

namespace Jalleria.Views.CybeRoInfo.Airports
{
    public partial class CitiesView : ContentPage
    {
        private readonly CitiesViewModel _viewModel;
        /// <summary>
        /// Kept from the latest text-change event so FilterCities can read the current text.
        /// </summary>
        private SearchBar searchBar;

        public CitiesView(CitiesViewModel viewModel)
        {
            BindingContext = viewModel;
            _viewModel = viewModel;

            // Grouping comes after this because listView exists only once the XAML is loaded.
            InitializeComponent();

            listView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "Name",
                KeySelector = delegate (object item)
                {
                    var name = (item as Models.Airports.City).Name;

                    // The first character keeps its case, so "Madrid" is grouped under "M".
                    return name[0].ToString();
                }
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the data is fetched again after navigating back.
            await _viewModel.fetchData();
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;

            if (listView.DataSource != null)
            {
                listView.DataSource.Filter = FilterCities;
                listView.DataSource.RefreshFilter();
            }
        }

        private bool FilterCities(object obj)
        {
            // Until text exists, every city is kept.
            if (searchBar == null || searchBar.Text == null)
                return true;

            var name = (obj as Models.Airports.City).Name;

            // Lowercasing both sides gives a case-insensitive match: "par" keeps "Paris", and
            // empty text keeps every city.
            if (name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;

            return false;
        }
    }
}
