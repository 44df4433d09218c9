using Jalleria.ViewModels;

namespace Jalleria.Views.CybeRoInfo;

public partial class AtmBranchesView : ContentPage
{
    private readonly AtmBranchesViewModel _viewModel;

    public AtmBranchesView(AtmBranchesViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// Reloads on every appearance, so distances are measured from the phone again after a
    /// detail page has measured them from its entry.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await _viewModel.fetchData();
        _viewModel.IsActive = false;
    }
}
