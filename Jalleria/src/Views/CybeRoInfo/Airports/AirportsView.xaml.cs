using Jalleria.ViewModels.Airports;

namespace Jalleria.Views.CybeRoInfo.Airports;

public partial class AirportsView : ContentPage
{
    private readonly AirportsViewModel _viewModel;

    public AirportsView(AirportsViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// Loads the lounges of the country and city this page was opened with, else of the phone's
    /// position.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await _viewModel.fetchData();
    }
}
