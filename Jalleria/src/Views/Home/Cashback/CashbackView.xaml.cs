/*
 * Binds the page to the cashback view model and has it fetch its data again every time the page
 * appears.
 */
using Jalleria.ViewModels.Home.CashBack;

namespace Jalleria.Views.Home.Cashback;

public partial class CashbackView : ContentPage
{
    private readonly CashBackViewModel _viewModel;

    public CashbackView(CashBackViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await _viewModel.FetchData();
    }
}
