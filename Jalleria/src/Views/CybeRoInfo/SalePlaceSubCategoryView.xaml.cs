/*
 * Page that shows its injected view model through data bindings and keeps it in a field.
 */
using Jalleria.ViewModels;

namespace Jalleria.Views.CybeRoInfo;

public partial class SalePlaceSubCategoryView : ContentPage
{
    private readonly SalePlaceSubCategoryViewModel _viewModel;
    public SalePlaceSubCategoryView( SalePlaceSubCategoryViewModel viewModel )
    {
        // Set before InitializeComponent, so bindings built from the XAML resolve against this
        // view model.
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }
}
