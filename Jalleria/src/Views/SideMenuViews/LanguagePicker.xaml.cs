/*
 * Builds a MAUI page whose controls bind to a language picker view model that is supplied through
 * the constructor.
 */
using Microsoft.Maui.Controls;

namespace Jalleria.Views.SideMenuViews
{
    public partial class LanguagePicker : global::Microsoft.Maui.Controls.ContentPage
    {
        private readonly Jalleria.ViewModels.SideMenuViewModels.LanguagePickerViewModel _viewModel;

        public LanguagePicker(Jalleria.ViewModels.SideMenuViewModels.LanguagePickerViewModel viewModel)
        {
            _viewModel = viewModel;
            // The context is set before InitializeComponent, so the controls created from the XAML
            // inherit it as they are added.
            BindingContext = viewModel;
            this.InitializeComponent();
        }
    }
}
