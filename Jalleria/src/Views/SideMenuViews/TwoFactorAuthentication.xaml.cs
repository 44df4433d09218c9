/*
 * Page bound to its view model that, each time it appears, reads the Pin and Biometric keys from
 * SecureStorage and turns on the view model's matching flags.
 */
using Jalleria.ViewModels.SideMenuViewModels;

namespace Jalleria.Views.SideMenuViews;

public partial class TwoFactorAuthentication : ContentPage
{
    private readonly TwoFactorAuthenticationViewModel _viewModel;

    public TwoFactorAuthentication(TwoFactorAuthenticationViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        var pinSetting = await SecureStorage.GetAsync("Pin");
        var biometricSetting = await SecureStorage.GetAsync("Biometric");

        // Only a present key changes a flag, and only to true, so a flag already true stays true
        // when its key is missing.
        if (pinSetting != null)
        {
            _viewModel.IsPin = true;
        }

        if (biometricSetting != null)
        {
            _viewModel.IsBiometric = true;
        }

        // Runs only after both SecureStorage reads complete.
        base.OnAppearing();
    }
}
