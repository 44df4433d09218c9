/*
 * Page whose constructor-supplied view model becomes the binding source for its XAML.
 */
using Jalleria.ViewModels.Register;

namespace Jalleria.Views.Authentication;

public partial class RegisterStep2View : ContentPage
{
    private RegisterStep2ViewModel _viewModel;

    public RegisterStep2View(RegisterStep2ViewModel viewModel)
    {
        // Set before InitializeComponent, so bindings created from the XAML already find this
        // context.
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }
}
