using Jalleria.ViewModels.PushNotifications;

namespace Jalleria.Views.PushNotificaitons;

public partial class PushNotificationsView : ContentPage
{
    private readonly PushNotificationsViewModel _viewModel;

    public PushNotificationsView(PushNotificationsViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// Reloads the tab shown on each appearance, so a notification opened meanwhile shows as seen.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await (_viewModel.IsNotSeenSelected ? _viewModel.GetNotSeenPushNotifications() : _viewModel.GetAllPushNotifications());
    }
}
