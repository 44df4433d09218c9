/*
 * Page bound to the injected view model. Each time it appears with a calculator set, it shows the
 * calculator and copies that calculator's Url into the view model.
 */
namespace Jalleria.Views.Calculator;

using Jalleria.ViewModels.Calculators;

public partial class CalculatorDetailsView : ContentPage
{
    private readonly CalculatorDetailsViewModel _viewModel;
    public CalculatorDetailsView(CalculatorDetailsViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;

        InitializeComponent();
    }
    protected async override void OnAppearing()
    {
        base.OnAppearing();

        // With no calculator, visibility and Url keep whatever values they already had.
        if(_viewModel.Calculator is not null)
        {
            _viewModel.IsCalculatorVisible = true;
            _viewModel.Url = _viewModel.Calculator.Url;
        }
    }
}
