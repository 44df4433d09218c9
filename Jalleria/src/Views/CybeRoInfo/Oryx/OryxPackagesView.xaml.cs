using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Jalleria.Resources;
using Jalleria.ViewModels;

namespace Jalleria.Views.CybeRoInfo.Oryx;

public partial class OryxPackagesView : ContentPage
{
    private readonly OryxPackagesViewModel _viewModel;

    public OryxPackagesView(OryxPackagesViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// Reloads on every appearance, so a package bought on the details page shows as owned.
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
            await Toast.Make(AppResources.nema_podatoci, ToastDuration.Short, 14).Show(new CancellationTokenSource().Token);
        }
    }
}
