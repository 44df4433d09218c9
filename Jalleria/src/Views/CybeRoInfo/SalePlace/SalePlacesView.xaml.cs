/*
 * Binds the page to the sale places view model, reloads it on each appearance and then turns off
 * its loading flag.
 */
using Jalleria.ViewModels;

namespace Jalleria.Views.CybeRoInfo.SalePlace;

public partial class SalePlacesView : ContentPage
{
    private readonly SalePlacesViewModel _viewModel;

    public SalePlacesView(SalePlacesViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await _viewModel.fetchData();
        _viewModel.IsActive = false;
    }
}
