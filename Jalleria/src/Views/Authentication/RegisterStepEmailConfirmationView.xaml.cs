/*
 * Shows its XAML page bound to the view model that is passed to the constructor.
 */
using Jalleria.ViewModels.Register;

namespace Jalleria.Views.Authentication;

public partial class RegisterStepEmailConfirmationView : ContentPage
{
    public RegisterStepEmailConfirmationView(RegisterStepEmailConfirmationViewModel viewModel)
    {
        BindingContext = viewModel;
        InitializeComponent();
    }
}
