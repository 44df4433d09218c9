using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Service;

namespace Jalleria.ViewModels.Register;

/// <summary>
/// What every registration step has: navigation and the way back to the login page, which ends the
/// registration.
/// </summary>
public abstract partial class RegisterStepViewModel : ObservableObject
{
	protected readonly INavigationService _navigationService;

	protected RegisterStepViewModel(INavigationService navigationService)
	{
		_navigationService = navigationService;
	}

	[RelayCommand]
	private async Task NavigateToLogin()
	{
		await _navigationService.NavigateToAsync("//LoginView");
	}
}
