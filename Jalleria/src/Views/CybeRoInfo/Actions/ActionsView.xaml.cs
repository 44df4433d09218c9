/*
 * Page bound to its injected view model; each time it appears it fetches data, shows a short
 * localized toast if fetching throws, then clears IsActive.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Jalleria.Resources;
using Jalleria.ViewModels;

namespace Jalleria.Views.CybeRoInfo.Actions;

public partial class ActionsView : ContentPage
{
    private readonly ActionsViewModel _viewModel;

    public ActionsView(ActionsViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Runs on every appearance, not only the first.
            await _viewModel.fetchData();
        }
        catch (System.Exception ex)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            await Toast.Make(AppResources.nema_podatoci, ToastDuration.Short, 14).Show(cancellationTokenSource.Token);
        }
        // Reached after success or a caught failure, so IsActive is cleared either way.
        _viewModel.IsActive = false;
    }
}
