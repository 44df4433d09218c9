/*
 * Content page whose XAML bindings resolve against the view model passed to its constructor, which
 * is also kept in a field.
 */
using Jalleria.ViewModels.Register;
using Microsoft.Maui.Controls;

namespace Jalleria.Views.Authentication
{
    public partial class ForgetPasswordView : ContentPage
    {
        private readonly ForgetPasswordViewModel _viewModel;

        public ForgetPasswordView(ForgetPasswordViewModel viewModel)
        {
            // Assigned before InitializeComponent, so elements built from the XAML inherit this
            // context as they are created.
            BindingContext = viewModel;
            _viewModel = viewModel;
            InitializeComponent();
        }
    }
}
