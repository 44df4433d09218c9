/*
 * Binds the page to the sale place details view model and loads the place on each appearance. A
 * failed load shows a short toast.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Jalleria.Resources;
using Jalleria.ViewModels;

namespace Jalleria.Views.CybeRoInfo.SalePlace;

public partial class SalePlaceDetailsView : ContentPage
{
    private readonly SalePlaceDetailsViewModel _viewModel;

    public SalePlaceDetailsView(SalePlaceDetailsViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// Loads the place named by the SalePlaceId navigation parameter.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            await _viewModel.fetchData();
        }
        catch (Exception)
        {
            // Any exception from the load is caught here and shown as a short toast with the
            // no-data text, in 14-point type.
            await Toast.Make(AppResources.nema_podatoci, ToastDuration.Short, 14).Show(new CancellationTokenSource().Token);
        }
    }
}
