/*
 * MAUI page that takes its view model through the constructor and uses it as the binding context.
 */
using Jalleria.ViewModels;
using Microsoft.Maui.Controls;

namespace Jalleria.Views.Home;

public partial class CardLimitView : ContentPage
{
    private readonly CardLimitViewModel _viewModel;

    public CardLimitView(CardLimitViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// Runs each time the page appears, so returning to it reloads the card limits.
    /// </summary>
    protected override async void OnAppearing()
    {
        await _viewModel.LoadCardLimitsAsync();
    }
}
