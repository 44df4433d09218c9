using Jalleria.ViewModels.Home;

namespace Jalleria.Views.Home;

public partial class TransactionDetailsView : ContentPage
{
    private readonly TransactionDetailsViewModel _viewModel;

    public TransactionDetailsView(TransactionDetailsViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// The event number arrives with the navigation, before the page first appears.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await _viewModel.fetchData();
    }
}
