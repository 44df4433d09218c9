/*
 * Shows the view model's countries in a Syncfusion list grouped by first letter, reloads them
 * whenever the page appears, and filters them by search text; the text handler saves the SearchBar
 * in a field that FilterCountries reads.
 */
using Jalleria.Resources;
using Jalleria.ViewModels.Airports;

namespace Jalleria.Views.CybeRoInfo.Airports;

public partial class CountriesView : ContentPage
{
    private readonly CountriesViewModel _viewModel;
	public CountriesView(CountriesViewModel viewModel)
	{
        BindingContext = viewModel;
        _viewModel = viewModel;

        InitializeComponent();

        
        // Groups each country under the first character of its Name, so "Spain" goes under "S";
        // this needs listView, which exists only after InitializeComponent.
        listView.DataSource.GroupDescriptors.Add(new Syncfusion.Maui.DataSource.GroupDescriptor()
        {
            PropertyName = "Name",
            KeySelector = (object item) =>
            {
                var country = (item as Models.Airports.Country);
                return country.Name[0].ToString();
            }
        });
    }

   

    protected async override void OnAppearing()
    {
        base.OnAppearing();

        // Runs on every appearance, not just the first.
        await _viewModel.fetchData();


    }

    SearchBar searchBar;
    private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
    {
        // FilterCountries reads this field's text for each item the data source filters.
        searchBar = sender as SearchBar;
        if (listView.DataSource != null)
        {
            listView.DataSource.Filter = FilterCountries;
            listView.DataSource.RefreshFilter();
        }
    }

    private bool FilterCountries(object obj)
    {

        // Until a search bar has raised an event, or while its text is null, every country is
        // shown.
        if (searchBar == null || (searchBar != null && searchBar.Text == null))
        {
            return true;
        }
        // Case-insensitive substring match: "king" keeps "United Kingdom".
        if ((obj as Jalleria.Models.Airports.Country).Name.ToLower().Contains(searchBar.Text.ToLower()))
        {
            return true;
        }

        return false;

    }
}
