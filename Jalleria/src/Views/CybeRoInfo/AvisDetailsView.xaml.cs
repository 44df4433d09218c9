/*
 * Page that binds to a view model passed to its constructor and cancels each web navigation its
 * handler receives.
 */
using Jalleria.ViewModels;
using Syncfusion.Maui.Picker;

namespace Jalleria.Views.CybeRoInfo;
public partial class AvisDetailsView : ContentPage
{
    private readonly AvisDetailsViewModel _viewModel;
    public AvisDetailsView(AvisDetailsViewModel viewModel)
    {
        _viewModel = viewModel;
        BindingContext = _viewModel;
        InitializeComponent();
    }

    private void OnNavigating(object sender, WebNavigatingEventArgs e)
    {
        // Setting Cancel stops the navigation, so the web view stays on its current content.
        e.Cancel = true;
    }


}
