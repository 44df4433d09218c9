/*
 * Page bound to the injected view model, which is asked to reload its data every time the page
 * appears, not only on first display.
 */
namespace Jalleria.Views.Calculator;

using Jalleria.ViewModels.Calculators;

public partial class CalculatorsView : ContentPage
{
    private readonly CalculatorsViewModel _viewModel;
    public CalculatorsView(CalculatorsViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;

        InitializeComponent();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();

        _viewModel.initData();
    }
}
