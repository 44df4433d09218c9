/*
 * Page that loads tariff book content through its view model each time it appears, and sends
 * navigations handled here to an external launcher.
 */
using Jalleria.ViewModels.SideMenuViewModels;

namespace Jalleria.Views.SideMenuViews;

public partial class TariffBook : ContentPage
{
    readonly TariffBookViewModel _viewModel;
    public TariffBook(TariffBookViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        _viewModel.Content = await _viewModel.GetTariffBook("https://cardissuer.example/tarifnik/");

        // The flag is only set to true when content exists and is never reset here.
        if (_viewModel.Content != null)
        {
            _viewModel.IsTariffBookVisible = true;
        }
    }

    private async void OnNavigating(object sender, WebNavigatingEventArgs e)
    {
        // Cancelling keeps this page's web view in place.
        e.Cancel = true;

        await Launcher.OpenAsync(e.Url);
    }
}
