/*
 * Binds the page to the cards view model and has it fetch its data each time the page appears.
 */
namespace Jalleria.Views.CybeRoInfo.Cards;
using Jalleria.ViewModels;

public partial class CardsView : ContentPage
{
    private readonly CardsViewModel _viewModel;
    public CardsView(CardsViewModel cardsViewModel)
    {
        BindingContext = cardsViewModel;
        _viewModel = cardsViewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await _viewModel.fetchData();
    }
}
