/*
 * Binds the injected step 1 view model before the XAML is loaded.
 */
using Jalleria.ViewModels.Register;

namespace Jalleria.Views.Authentication;

public partial class RegisterStep1View : ContentPage
{
    public RegisterStep1View(RegisterStep1ViewModel viewModel)
    {
        BindingContext = viewModel;
        InitializeComponent();
    }
}
