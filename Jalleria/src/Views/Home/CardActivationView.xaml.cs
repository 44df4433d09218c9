/*
 * A MAUI page bound to the injected card-activation view model that requests an OTP code for card
 * activation whenever it appears.
 */
using CommunityToolkit.Maui.Views;
using Jalleria.ViewModels.Home;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Popup;

namespace Jalleria.Views.Home;

public partial class CardActivationView : ContentPage
{
    readonly CardActivationViewModel _viewModel;
    public CardActivationView(CardActivationViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }
    protected override void OnAppearing()
    {
        // This runs on every appearance, so navigating back to this page requests another code.
        _viewModel.SendOtpCodeForCardActivation();
        base.OnAppearing();
    }
}
