/*
 * Page that binds its injected view model, then unfocuses any element whose Focused event reaches
 * this handler.
 */
using Jalleria.ViewModels;
using PINView.Maui;

namespace Jalleria.Views.Authentication;

public partial class PinView : ContentPage
{
    public PinView(PinViewModel viewModel)
    {
        BindingContext = viewModel;
        InitializeComponent();
    }
    private void OnPINViewFocused(object sender, FocusEventArgs e)
    {
        // Focus is dropped as soon as it arrives, so the element never stays focused.
        e.VisualElement.Unfocus();
    }
}
