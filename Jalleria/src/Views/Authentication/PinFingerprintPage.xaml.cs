/*
 * Code-behind that binds the supplied view model and immediately drops focus whenever the PIN
 * element receives it.
 */
using Jalleria.ViewModels;

namespace Jalleria.Views.Authentication;

public partial class Pin2View
{
    private readonly Pin2ViewModel _viewModel;

    public Pin2View(Pin2ViewModel viewModel)
    {
        // Set before InitializeComponent so bindings in the XAML resolve against this view model.
        BindingContext = viewModel;
        InitializeComponent();
    }

    private void OnPINViewFocused(object sender, FocusEventArgs e)
    {
        // Releasing focus on arrival keeps the element from ever staying focused.
        e.VisualElement.Unfocus();
    }
}
