/*
 * Receives an Airport through the Shell query parameter named Airport and exposes it as a bindable
 * property that raises change notifications whenever it is set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Models.Airports;

namespace Jalleria.ViewModels.Airports;

[QueryProperty(nameof(Airport), nameof(Airport))]
public partial class AirportDetailsViewModel : ObservableObject
{
    [ObservableProperty]
    private Airport _airport;

    private Service.INavigationService _navigationService;

    public AirportDetailsViewModel(Service.INavigationService navigationService)
    {
        _navigationService = navigationService;
    }
}
