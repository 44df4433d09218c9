using Jalleria.ViewModels.Home;

namespace Jalleria.Views.Home;

public partial class StandingOrderView : ContentPage
{
    private readonly StandingOrderViewModel _viewModel;

    public StandingOrderView(StandingOrderViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// The order is for the first card until another is chosen; with one card there is nothing to
    /// swipe to.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (_viewModel.PersonCard == null)
        {
            _viewModel.PersonCard = _viewModel.Cards?.FirstOrDefault();
        }

        if (_viewModel.Cards?.Count == 1)
        {
            _viewModel.IsSwipeEnabled = false;
        }

        if (_viewModel.Cards?.Count == 1 && DeviceInfo.Current.Platform == DevicePlatform.iOS)
        {
            _viewModel.ShouldDisplayCarouselView = false;
            _viewModel.ShouldDisplayOnlyOneCardIos = true;
        }
    }
}
