/*
 * Binds the injected step 3 view model before the XAML is loaded.
 */
using Jalleria.ViewModels.Register;

namespace Jalleria.Views.Authentication;

public partial class RegisterStep3View : ContentPage
{
    public RegisterStep3View(RegisterStep3ViewModel viewModel)
    {
        BindingContext = viewModel;
        InitializeComponent();
    }
}
