/*
 * A MAUI page that binds to the view model passed to its constructor and asks that view model to
 * send an OTP code whenever the page appears.
 */
using Jalleria.ViewModels.Home;
using Microsoft.Maui.Controls.Xaml;

namespace Jalleria.Views.Home;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChangePersonalDataOtpView : ContentPage
{
    private readonly ChangePersonalDataOtpViewModel _viewModel;

    public ChangePersonalDataOtpView(ChangePersonalDataOtpViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        // This runs on every appearance, and base.OnAppearing is called only after the send
        // finishes.
        await _viewModel.SendOtpCode();
        base.OnAppearing();
    }
}
