/*
 * Binds the page to the news view model and reloads it on each appearance. When the load throws, a
 * short toast is shown instead.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Jalleria.Resources;
using Jalleria.ViewModels;

namespace Jalleria.Views.CybeRoInfo.News;

public partial class NewsView : ContentPage
{
    private readonly NewsViewModel _viewModel;

    public NewsView(NewsViewModel viewModel)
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
            await _viewModel.fetchData();
        }
        catch (Exception)
        {
            // Any exception from the load ends here as a toast with the no-data text, shown with a
            // fresh token that is never cancelled.
            await Toast.Make(AppResources.nema_podatoci, ToastDuration.Short, 14).Show(new CancellationTokenSource().Token);
        }
    }
}
